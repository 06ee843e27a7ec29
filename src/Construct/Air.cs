namespace Construct
{
    /// <summary>
    /// Where a section sits on its raft cell: on the ground (a foundation) or in the centre above it.
    /// </summary>
    public enum Air
    {
        Ground,
        Center
    }
}
