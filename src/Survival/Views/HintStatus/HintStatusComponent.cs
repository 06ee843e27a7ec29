using UnityEngine;

namespace Survival.Views.HintStatus
{
    /// <summary>
    /// Attached to a slot: keeps which item's hint it shows, the anchor, offset and side.
    /// </summary>
    public class HintStatusComponent : MonoBehaviour
    {
        public string Uid { get; private set; }
        public Transform Anchor { get; private set; }
        public Vector3 Offset { get; private set; }
        public HintStatusManager.HintDirection Direction { get; private set; }

        public void Set(string uid, Transform anchor, Vector3 offset, HintStatusManager.HintDirection direction)
        {
            Uid = uid;
            Anchor = anchor;
            Offset = offset;
            Direction = direction;
        }
    }
}
