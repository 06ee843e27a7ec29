namespace Distribution
{
    /// <summary>
    /// A platform's local notifications.
    /// </summary>
    public interface ILocalPush
    {
    }
}
