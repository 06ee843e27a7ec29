namespace LoadLevelManager
{
    /// <summary>
    /// The signals of loading and leaving a level are bound with every other signal by the installer.
    /// </summary>
    public static class SignalManager
    {
    }
}
