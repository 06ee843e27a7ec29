namespace Observer.Interfaces
{
    /// <summary>
    /// Read side of a shared live value.
    /// </summary>
    public interface IObserverLite<T>
    {
        T Value { get; }
    }
}
