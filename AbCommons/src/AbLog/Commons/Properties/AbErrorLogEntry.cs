namespace AbLog.Commons.Properties
{
    public enum Errorlevel
    {
        DEBUG,
        INFO,
        WARN,
        ERROR,
        FATAL
    }

    /// <summary>
    /// A structured error report: where it happened and what went wrong.
    /// </summary>
    public class AbErrorLogEntry
    {
        public string CurrentClass { get; set; }
        public string CurrentMethod { get; set; }
        public string LineOfCode { get; set; }
        public string ExceptionType { get; set; }
        public string Hints { get; set; }
        public Errorlevel ErrorLevel { get; set; }
    }
}
