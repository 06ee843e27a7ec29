using System;

namespace Construct.Model
{
    /// <summary>
    /// A buildable raft element; Uid names it and the item it is built from.
    /// </summary>
    [Serializable]
    public class Construction
    {
        public string Uid;
    }
}
