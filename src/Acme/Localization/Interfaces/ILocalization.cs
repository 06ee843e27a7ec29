namespace Acme.Localization.Interfaces
{
    /// <summary>
    /// Gives the text of a key in the current language.
    /// </summary>
    public interface ILocalization
    {
        string Get(string key);
    }
}
