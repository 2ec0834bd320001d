using AbLanguage;
using AbLanguage.Interface;

namespace AdjustmentsManager.Helpers
{
   /// <summary>
   /// Provides extension methods for the ILanguage interface
   /// to retrieve translated strings
   /// </summary>
   public static class LanguageHelper
  {
      // Adding an extension method
      public static string GetTranslation(this ILanguage language, string key)
         => (language as Language)?.GetTranslation(key); // Cast to the actual class
   }
}
