using System.Windows;
using System.Windows.Markup;

namespace MinoDor.Model.TipScreen
{
    /// <summary>
    /// How a tip window is shown: its place, the language of its screen and the key the function-limitation tip
    /// is recorded with.
    /// </summary>
    public class TipScreenParameter
    {
        public WindowStartupLocation WindowStartupLocation { get; set; }

        public XmlLanguage Language { get; set; }

        public string FunctionLimitationTelemetryKey { get; set; }
    }
}
