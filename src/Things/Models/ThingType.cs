/*
 * Value-type identifier of an item kind that wraps its string Uid. The equality operators, Equals
 * and Is compare the strings ordinally, and the hash comes from the same string, so a ThingType
 * works as a dictionary key. default(ThingType) has a null Uid and hashes to 0.
 */
using System;
using UnityEngine;

namespace Things.Models
{
    [Serializable]
    public struct ThingType
    {
        [SerializeField]
        private string _uid;

        public ThingType(string value)
        {
            _uid = value;
        }

        public string Uid
        {
            get { return _uid; }
            set { _uid = value; }
        }

        public bool Equals(ThingType other)
        {
            return Is(other);
        }

        public bool Is(ThingType other)
        {
            return _uid == other._uid;
        }

        public bool Is(string other)
        {
            return _uid == other; 
        }

        public override string ToString()
        {
            return _uid;
        }

        public static bool operator == (ThingType a, ThingType b)
        {
            return a.Is(b);
        }

        public static bool operator !=(ThingType a, ThingType b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            // A boxed ThingType is unboxed and compared by Uid; null or any other type gives
            // false.
            return !ReferenceEquals(null, obj) && obj is ThingType && Equals((ThingType)obj);
        }

        public override int GetHashCode()
        {
            return _uid != null ? _uid.GetHashCode() : 0;
        }
    }
}
