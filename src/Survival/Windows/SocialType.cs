/*
 * Social link kinds, with CommonSocial as the zero default value.
 */
namespace Survival.Windows
{
    public enum SocialType
    {
        CommonSocial,
        Instagram,
        Telegram
    }
}
