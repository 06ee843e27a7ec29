namespace DefaultNamespace.RatingRaft
{
    /// <summary>
    /// The raft's rating, shown on the status bar. Nothing in the game awards rating points, so
    /// it is 0.
    /// </summary>
    public class RatingRaftManager
    {
        public int GetCurrentRating()
        {
            return 0;
        }
    }
}
