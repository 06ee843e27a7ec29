using System;

namespace Containers.Models
{
    /// <summary>
    /// Saved content of one container: parallel arrays, one entry per cell; an empty uid is an
    /// empty cell.
    /// </summary>
    [Serializable]
    public class StorageJson
    {
        public string Uid;
        public string[] Things = new string[0];
        public int[] Quantities = new int[0];
        public int[] Used = new int[0];
    }
}
