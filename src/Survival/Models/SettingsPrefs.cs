namespace Survival.Models
{
    /// <summary>
    /// Builds the keys under which settings and saves are stored.
    /// </summary>
    public static class SettingsPrefs
    {
        private const string Prefix = "Survival.";

        public static string GetKey(string name)
        {
            return Prefix + name;
        }
    }
}
