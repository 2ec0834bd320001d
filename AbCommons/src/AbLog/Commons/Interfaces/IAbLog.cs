/*
 * Logging contract with five levels plus a structured entry whose own level decides the line's
 * level. Only the Error overloads return a bool, which FileLog sets to whether the line reached
 * the file.
 */
using System;
using AbLog.Commons.Properties;

namespace AbLog.Commons.Interfaces
{
    /// <summary>
    /// Logger of the maker's programs and libraries.
    /// </summary>
    public interface IAbLog
    {
        bool Error(string message);
        bool Error(Exception exception);
        bool Error(string message, Exception exception);
        void Info(string message);
        void Info(Exception exception);
        void Info(string message, Exception exception);
        void Warn(string message);
        void Warn(string message, Exception exception);
        void Debug(string message, Exception exception);
        void Fatal(string message, Exception exception);
        void Log(AbErrorLogEntry entry);
    }
}
