namespace AbLanguage.Model
{
    /// <summary>
    /// Describes a language: its display name and culture (e.g. "en-US").
    /// </summary>
    public class LanguageMeta
    {
        public string Name { get; set; }
        public string Culture { get; set; }
    }
}
