using Survival.Islands.Data;

namespace Survival.Islands.ResOnIsland.Model
{
    /// <summary>
    /// Which island this is: its kind and its number among the islands of that kind.
    /// </summary>
    public class IslandIndex
    {
        public IslandIndex(IslandTypes type, int number)
        {
            Type = type;
            Number = number;
        }

        public IslandTypes Type { get; }
        public int Number { get; }

        /// <summary>
        /// For example "Sandbank_0"; island data and saves are keyed by it.
        /// </summary>
        public string GetUid()
        {
            return Type + "_" + Number;
        }
    }
}
