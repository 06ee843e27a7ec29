/*
 * One HUD marker widget driven by UIHudMarkerView. It shows an icon or a romb sprite with colors,
 * a timer and progress slider for stations, a flash animation, and an optional arrow object placed
 * in the world under the scene's WaterMove. Pointer down and up tween the romb's parent to 0.85
 * scale and back in 0.05 s through DOTween. Size, the romb's height, is what the HUD view uses to
 * inset its clamp box.
 */
using DG.Tweening;
using Other;
using Other.UISupport;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Markers
{
    public class UIMarkerPanel : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        [SerializeField] private Image _romb;
        [SerializeField] private Image _circleSprite;
        [SerializeField] private Image _sprite;
        [SerializeField] private Animator _animator;
        [SerializeField] private GameObject _arrowPrefab;
        [SerializeField] private Slider _slider;
        [SerializeField] private Text _timer;
        [SerializeField] private Image _fill;
        [SerializeField] private Image _addRomb;

        readonly Color32 _inProcess = new Color32(215,126,0,255);
        readonly Color32 _processDone = new Color32(113, 211, 22, 255);

        private GameObject _arrow;

        private const float _pressScale = 0.85f;
        private const float _pressTime = 0.05f;

        public float Size
        {
            get { return _romb.rectTransform.rect.height; }
        }

        private static readonly int Flash = Animator.StringToHash("Flash");

        public void SetIcon(string icon)
        {
            UISupport.SetSprite(_sprite, icon);
            _sprite.enabled = true;
        }

        /// <summary>
        /// Setting a romb hides both the icon sprite and the extra romb. Because OnCreate calls
        /// SetIcon before SetRomb, a marker with both shows only the romb.
        /// </summary>
        public void SetRomb(string icon)
        {
            if (_romb != null)
                UISupport.SetSprite(_romb, icon);
            _addRomb.gameObject.SetActive(false);
            _sprite.enabled = false;
        }
        
        public void SetColor(Color iconColor, Color circleColor)
        {
            _romb.color = iconColor;
            _addRomb.color = iconColor;
            _circleSprite.color = circleColor;
        }

        public void Scale(float value)
        {
            transform.localScale = new Vector3(value, value, value);
        }

        public void Activate()
        {
            gameObject.SetActive(true);
        }

        public void Deactivate()
        {
            gameObject.SetActive(false);
        }

        public void SetPosition(Vector3 position)
        {
            transform.position = position;
        }
        public void CreateArrow(Vector3 position, float size)
        {
            // Without a WaterMove in the scene no arrow is made, and ShowArrow and Destroy then
            // skip it. The arrow is parented under WaterMove, then moved to the given world
            // position.
            WaterMove move = FindObjectOfType<WaterMove>();
            if (move == null)
                return;
            _arrow = Instantiate(_arrowPrefab, move.transform, false);
            _arrow.transform.localScale = new Vector3(size, size, size);
            _arrow.transform.position = position;
        }

        public void ShowArrow(bool show)
        {
            if (_arrow != null)
            {
                _arrow.SetActive(show);
            }
        }

        public void SetTimer(string time, float normalTime)
        {
            _timer.text = time;
            _slider.value = normalTime;
            
            // Only an exact 1 gives the done color. NormalTime clamps finished timers to exactly
            // 1, so they reach it.
            if (normalTime == 1)
                _fill.color = _processDone;
            else _fill.color = _inProcess;
        }

        public void Destroy()
        {
            // Destroy(gameObject) here resolves to Unity's static Object.Destroy. The arrow is
            // destroyed separately because it lives under WaterMove, not under this panel.
            if (gameObject != null)
                Destroy(gameObject);
            if (_arrow != null)
                Destroy(_arrow);
        }

        public void DoFlash(bool flash)
        {
            if(!gameObject.activeInHierarchy) return;
            _animator.SetBool(Flash, flash);
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            _romb.transform.parent.DOScale(_pressScale, _pressTime);
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            _romb.transform.parent.DOScale(1f, _pressTime);
        }
    }
}
