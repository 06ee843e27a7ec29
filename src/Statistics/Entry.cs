using System;

namespace Statistics
{
    /// <summary>
    /// A counted statistic ("player.gameLaunch", "player.gameTime"...).
    /// </summary>
    [Serializable]
    public class Entry
    {
        public string Uid;
        public int Count;
    }
}
