using System;
using System.Collections.Generic;
using Survival.Models;
using UnityEngine;

namespace Construct.Models
{
    /// <summary>
    /// One built element of the raft at grid cell (X, Y) and level Z. Data holds the saved values
    /// of a station (StationInstance.Data).
    /// </summary>
    [Serializable]
    public class Section
    {
        public string Uid;
        public string Element;
        public Air Orientation;
        public Vector3 Position;
        public int X;
        public int Y;
        public int Z;
        public List<LongEntry> Data = new List<LongEntry>();
    }
}
