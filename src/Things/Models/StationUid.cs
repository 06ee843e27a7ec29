/*
 * Serializable string wrapper that identifies a station and is compared by value. ==, Equals and
 * Is all compare the wrapped strings ordinally, and GetHashCode hashes the same string, so equal
 * ids match as dictionary keys; a null id hashes to 0.
 */
using System;
using UnityEngine;

namespace Things.Models
{
    /// <summary>
    /// Uniq identifier for a station entity
    /// </summary>
    [Serializable]
    public class StationUid
    {
        [SerializeField]
        private string _uid;

        public StationUid(string value)
        {
            _uid = value;
        }

        public string Uid
        {
            get { return _uid; }
            set { _uid = value; }
        }

        public bool Equals(StationUid other)
        {
            return _uid == other._uid;
        }

        public bool Is(StationUid other)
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

        public static bool operator == (StationUid a, StationUid b)
        {
            return a.Is(b);
        }

        public static bool operator !=(StationUid a, StationUid b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            // Only another StationUid can be equal; null or any other type gives false.
            return !ReferenceEquals(null, obj) && obj is StationUid && Equals((StationUid)obj);
        }

        public override int GetHashCode()
        {
            return _uid != null ? _uid.GetHashCode() : 0;
        }
    }
}
