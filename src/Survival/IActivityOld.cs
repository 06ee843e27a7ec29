namespace Survival
{
    /// <summary>
    /// Activity of the old button panel.
    /// </summary>
    public interface IActivityOld
    {
    }
}
