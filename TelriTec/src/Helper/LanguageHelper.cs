/*
 * Forwards a translation lookup to the concrete Language class, returning null for any other
 * ILanguage implementation.
 */
using AbLanguage;
using AbLanguage.Interface;

namespace TelriTec.Helper
{
    public static class LanguageHelper
    {
        public static string? GetTranslation(this ILanguage language, string key)
        {
            if (language is Language la)
                return la.GetTranslation(key);

            return null;
        }
    }
}
