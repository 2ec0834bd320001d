using System.Windows;
using AbCommons.Models;
using AbLanguage;
using AbLog.Commons.Interfaces;

namespace MinoDor
{
    /// <summary>
    /// Base of the maker's WPF programs. The program sets, at its start, what its parts read about it: the
    /// product's identity, the language and the log.
    /// </summary>
    public abstract class AbstractApplication : Application
    {
        public static AppInformation AppInformation { get; set; }

        public static Language Language { get; set; }

        public static IAbLog Log { get; set; }
    }
}
