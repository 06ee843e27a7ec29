using Observer;
using Observer.Interfaces;
using Survival.GlobalMap.Data;

namespace Survival.Controllers
{
    /// <summary>
    /// Answers where the player is, from the "PlayerPosition" observer.
    /// </summary>
    public class MovementController
    {
        private readonly IObserverLite<Position> _position;

        public MovementController(ObserverManager observers)
        {
            _position = observers.GetObserver<Position>("PlayerPosition");
        }

        /// <summary>
        /// True while the player rests on an island (not while swimming to or from it).
        /// </summary>
        public bool IsOnIsland()
        {
            return _position.Value == Position.Island;
        }
    }
}
