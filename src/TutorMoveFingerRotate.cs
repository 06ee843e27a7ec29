/*
 * Tutorial hint that circles a finger icon and a joystick knob around their starting local
 * positions until the stick is touched. After that, it keeps the finger on the knob every frame.
 */
using UnityEngine;
using Acme.Joys;
using Things.Enums;
using Things.Models;

public class TutorMoveFingerRotate : MonoBehaviour
{
    private float _radius = 80;
    private float _angle = 0;
    [SerializeField]
    private float _speed;

    [SerializeField]
    private UIStick _uiStick;
    [SerializeField]
    private Transform _stick;

    private Vector3 _localCenterFinger;
    private Vector3 _localCenterStick;
    private Vector3 _localFingerDown = new Vector3(0, -45, 0);
    private Vector3 _vectTemp;

    private bool _move;
    
    private void Start()
    {
        _localCenterFinger = transform.localPosition;
        _localCenterStick = _stick.localPosition;
        _angle = 0f;
    }

    private void Update()
    {
        if (_move)
        {
            // The angle is in radians and decreases, so both move clockwise from the right-hand
            // point at radius 80; _speed is in radians per second.
            _vectTemp.x = Mathf.Cos(_angle);
            _vectTemp.y = Mathf.Sin(_angle);
            transform.localPosition = _localCenterFinger + _localFingerDown + _vectTemp * _radius;
            _stick.localPosition = _localCenterStick +  _vectTemp * _radius;
            _angle -= (_speed * Time.deltaTime);
        }
        else
        {
            transform.position = _stick.position;
        }
    }

    private void OnTouch()
    {
        _move = false;
    }
    
    private void OnEnable()
    {
        // Re-enabling restarts circling from the current angle, because Start sets it to 0 only
        // once.
        _move = true;
        _uiStick.OnTouch += OnTouch;
    }

    private void OnDisable()
    {
        _uiStick.OnTouch -= OnTouch;
    }
}
