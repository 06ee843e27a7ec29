using System.Linq;
using Containers.Models.Storage;
using Things.Models;

namespace DefaultNamespace.RatingRaft
{
    /// <summary>
    /// The raft's rating, shown on the status bar: the sum of the Rating of the recipes of the
    /// constructions on the raft.
    /// </summary>
    public class RatingRaftManager
    {
        private readonly Builder _builder;
        private readonly Items _items;

        public RatingRaftManager(Builder builder, Items items)
        {
            _builder = builder;
            _items = items;
        }

        public int GetCurrentRating()
        {
            return _builder.Sections.Sum(s => _items.GetRecipeWithResultItem(s.Element)?.Rating ?? 0);
        }
    }
}
