using System;
using UnityEngine;

namespace Markers.Models
{
    /// <summary>
    /// One HUD marker: where it points, how it looks, when it shows and what a click does.
    /// </summary>
    public class Marker
    {
        public enum Type
        {
            Normal,
            Bubble
        }

        public Marker(string uid, string icon, Vector3 position, float drawDistance, Color iconColor, Color circleColor,
            bool isAlwaysVisible, bool less, bool isPulse, Action onClick)
        {
            Uid = uid;
            Icon = icon;
            Position = position;
            DrawDistance = drawDistance;
            IconColor = iconColor;
            CircleColor = circleColor;
            IsAlwaysVisible = isAlwaysVisible;
            Less = less;
            IsPulse = isPulse;
            OnClick = onClick;
        }

        public string Uid { get; }
        public string Icon { get; }
        public Vector3 Position { get; }

        /// <summary>
        /// Without Less the marker shows beyond this distance, with Less within it.
        /// </summary>
        public float DrawDistance { get; }
        public bool Less { get; }
        public Color IconColor { get; set; }
        public Color CircleColor { get; }
        public bool IsAlwaysVisible { get; }
        public bool IsPulse { get; }
        public Action OnClick { get; }

        public string NewRomb { get; set; } = string.Empty;
        public Type MarkerType { get; protected set; } = Type.Normal;
        public Action<string> OnClickWithUID { get; set; }
        public bool IsAlwaysSelect { get; set; }
        public bool WithArrow { get; set; }
        public int ArrowSize { get; set; }
        public float Scale { get; set; } = 1f;
        public bool Hide { get; set; }
    }
}
