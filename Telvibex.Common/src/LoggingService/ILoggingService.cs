using System;

namespace Telvibex.LoggingService
{
    /// <summary>
    /// The program's log. The type is the class that writes the entry.
    /// </summary>
    public interface ILoggingService
    {
        void Error(Type type, string message);

        void ErrorFormat(Type type, string format, params object[] args);

        void Info(Type type, string message);

        void InfoFormat(Type type, string format, params object[] args);
    }
}
