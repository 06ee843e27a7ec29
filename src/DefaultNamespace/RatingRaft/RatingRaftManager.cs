namespace DefaultNamespace.RatingRaft
{
    /// <summary>
    /// The raft's rating, shown on the status bar.
    /// </summary>
    public class RatingRaftManager
    {
        private int _rating;

        public int GetCurrentRating()
        {
            return _rating;
        }

        public void Add(int rating)
        {
            _rating += rating;
        }
    }
}
