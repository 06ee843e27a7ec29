/*
 * Makes an AI creature wander: every _timeInterval seconds it sends the controller a random point
 * on the Island layer from PointOnLayer.RandomInCircle, between _minDistance and _maxDistance from
 * its position.
 */
using Survival.Ai.Components.Interfaces;
using Survival.Helpers;
using UnityEngine;

namespace Survival.Ai.Components.Behaviour
{
    public class WalkerRandom : MonoBehaviour
    {
        [SerializeField]
        private float _timeInterval = 10f;
        [SerializeField]
        private float _maxDistance = 10f;
        [SerializeField]
        private float _minDistance = 2f;

        private System.Random _random;
        private INavigatorController _controller;

        public void Initialize(INavigatorController controller, float maxDistance, float interval)
        {
            _controller = controller;
            _timeInterval = interval;
            _maxDistance = maxDistance;
        }

        private void Awake()
        {
            _random = new System.Random(Mathf.RoundToInt(Time.realtimeSinceStartup * 16384f));
        }

        private void OnEnable()
        {
            // The first delay is a random whole number below the interval, e.g. 0 to 9 seconds for
            // 10, so creatures enabled together do not all pick points at once.
            float offset = _random.Next((int)_timeInterval);
            InvokeRepeating("NextPoint", offset, _timeInterval);
        }

        private void OnDisable()
        {
            CancelInvoke();
        }

        private void NextPoint()
        {
            _controller.Point = PointOnLayer.RandomInCircle("Island", transform.position, _maxDistance, _minDistance, 10, 100);
        }
    }
}
