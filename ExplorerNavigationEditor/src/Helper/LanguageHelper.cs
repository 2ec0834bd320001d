/*
 * Extends ILanguage with a translation lookup that forwards to the concrete Language type and
 * returns null for any other implementation.
 */
using AbLanguage;
using AbLanguage.Interface;

namespace ExplorerNavigationEditor.Helper
{
    public static class LanguageHelper
    {
        public static string GetTranslation(this ILanguage language, string key)
        {
            if (language is Language localized)
            {
                return localized.GetTranslation(key);
            }

            return null;
        }
    }
}
