/*
 * Lets a key string call Localize(args) directly, passing both to LocalizationManager.Localize.
 */
using TORVORO.Localization;

namespace TORVORO.Tools
{
    public static class LocalizationExtension
    {
        public static string Localize(this string localizationKey, params object[] args)
        {
            return LocalizationManager.Localize(localizationKey, args);
        }
    }
}
