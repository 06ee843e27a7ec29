using Observer.Interfaces;

namespace Observer
{
    /// <summary>
    /// A shared live value: whoever holds it reads what the owner last wrote.
    /// </summary>
    public class ObserverLite<T> : IObserverLite<T>
    {
        public T Value { get; set; }
    }
}
