/*
 * Logger that appends each entry as one line to a single file. Every public method funnels into
 * Write, which builds the line from the local time, the level, the message and, when given, the
 * exception's type name and message, then appends it under a lock. The constructor creates the
 * file's folder up front, so writes only have to add to the file. I/O and access failures are
 * swallowed; only the Error overloads pass the success result on to the caller.
 */
using System;
using System.IO;
using AbLog.Commons.Interfaces;
using AbLog.Commons.Properties;

namespace AbLog.Commons
{
    /// <summary>
    /// Writes every entry as one line, with time and level, to a log file.
    /// </summary>
    public class FileLog : IAbLog
    {
        /// <summary>
        /// One lock per instance: two FileLog objects on the same path do not exclude each other.
        /// </summary>
        private readonly object _lock = new object();

        public FileLog(string logFilePath)
        {
            LogFilePath = logFilePath;
            // A bare file name has an empty folder part, so nothing is created and the file goes
            // to the working directory.
            var folder = Path.GetDirectoryName(logFilePath);
            if (!string.IsNullOrEmpty(folder))
            {
                Directory.CreateDirectory(folder);
            }
        }

        public string LogFilePath { get; }

        public bool Error(string message) => Write(Errorlevel.ERROR, message, null);

        public bool Error(Exception exception) => Write(Errorlevel.ERROR, null, exception);

        public bool Error(string message, Exception exception) => Write(Errorlevel.ERROR, message, exception);

        public void Info(string message) => Write(Errorlevel.INFO, message, null);

        public void Info(Exception exception) => Write(Errorlevel.INFO, null, exception);

        public void Info(string message, Exception exception) => Write(Errorlevel.INFO, message, exception);

        public void Warn(string message) => Write(Errorlevel.WARN, message, null);

        public void Warn(string message, Exception exception) => Write(Errorlevel.WARN, message, exception);

        public void Debug(string message, Exception exception) => Write(Errorlevel.DEBUG, message, exception);

        public void Fatal(string message, Exception exception) => Write(Errorlevel.FATAL, message, exception);

        public void Log(AbErrorLogEntry entry)
        {
            Write(entry.ErrorLevel,
                $"{entry.CurrentClass}.{entry.CurrentMethod} (line {entry.LineOfCode}): {entry.ExceptionType} {entry.Hints}", null);
        }

        private bool Write(Errorlevel level, string message, Exception exception)
        {
            var line = $"{DateTime.Now:yyyy-MM-dd HH:mm:ss.fff} [{level}] {message}";
            if (exception != null)
            {
                // With no message the separating space is left out, giving e.g. "[ERROR]
                // IOException: text"; only the type's short name and message are written, no stack
                // trace or inner exceptions.
                line += (message == null ? "" : " ") + exception.GetType().Name + ": " + exception.Message;
            }

            try
            {
                lock (_lock)
                {
                    File.AppendAllText(LogFilePath, line + Environment.NewLine);
                }

                return true;
            }
            catch (IOException)
            {
                // Only I/O and access errors become false; others, such as an argument error for a
                // bad path, reach the caller.
                return false;
            }
            catch (UnauthorizedAccessException)
            {
                return false;
            }
        }
    }
}
