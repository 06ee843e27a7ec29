using System.Collections.Generic;

namespace Observer
{
    /// <summary>
    /// Live values by key ("WorldTime", "UseActivity", "PlayerPosition"...): every caller of a key
    /// gets the same observer, so a writer and its readers meet.
    /// </summary>
    public class ObserverManager
    {
        private readonly Dictionary<string, object> _observers = new Dictionary<string, object>();

        public ObserverLite<T> GetObserver<T>(string key)
        {
            object observer;
            if (!_observers.TryGetValue(key, out observer))
            {
                observer = new ObserverLite<T>();
                _observers[key] = observer;
            }
            return (ObserverLite<T>) observer;
        }
    }
}
