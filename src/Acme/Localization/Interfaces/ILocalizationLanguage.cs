using Acme.Localization.Enums;

namespace Acme.Localization.Interfaces
{
    /// <summary>
    /// Read-only access to the language in use; nothing here changes it.
    /// </summary>
    public interface ILocalizationLanguage
    {
        Language CurrentLanguage { get; }
    }
}
