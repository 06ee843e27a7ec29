namespace Acme.Localization.Enums
{
    /// <summary>
    /// A language the localization data may hold texts for.
    /// </summary>
    public enum Language
    {
        English,
        Russian
    }
}
