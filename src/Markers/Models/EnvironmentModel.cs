using System.Collections.Generic;
using UnityEngine;

namespace Markers.Models
{
    /// <summary>
    /// The places of an island's environment where resources may spawn.
    /// </summary>
    public class EnvironmentModel
    {
        private readonly List<Transform> _placesForResOnIsland;

        public EnvironmentModel(List<Transform> placesForResOnIsland)
        {
            // The list is kept, not copied, so later changes to it show here.
            _placesForResOnIsland = placesForResOnIsland;
        }

        public int GetMaxResOnIslandPlaces()
        {
            return _placesForResOnIsland.Count;
        }

        public Transform GetPlaceForResOnIsland(int placeIndex)
        {
            // Valid indices run from 0 to GetMaxResOnIslandPlaces() - 1; any other index throws.
            return _placesForResOnIsland[placeIndex];
        }
    }
}
