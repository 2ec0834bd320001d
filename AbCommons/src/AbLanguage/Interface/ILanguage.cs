namespace AbLanguage.Interface
{
    public interface ILanguage
    {
        /// <summary>
        /// The text for a dotted resource key (e.g. "PCFresh.ServiceView.Auto"); the key itself when none is known.
        /// </summary>
        string GetTranslation(string key);
    }
}
