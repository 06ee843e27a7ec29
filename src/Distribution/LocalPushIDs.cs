namespace Distribution
{
    /// <summary>
    /// Fixed local push ids, contiguous from DEBUT (the Android provider cancels DEBUT to
    /// DEBUT + 25).
    /// </summary>
    public enum LocalPushIDs
    {
        DEBUT = 0,
        MATRYOSHKA
    }
}
