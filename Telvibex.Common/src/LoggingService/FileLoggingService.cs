/*
 * Appends log entries as text lines to one file. All four logging methods go through Write, each
 * with its level tag. The Format variants call string.Format only when arguments are given.
 */
using System;
using System.IO;

namespace Telvibex.LoggingService
{
    /// <summary>
    /// Appends one line per entry to a log file: time, level, class, message.
    /// </summary>
    public class FileLoggingService : ILoggingService
    {
        private readonly object _lock = new object();

        public FileLoggingService(string filePath)
        {
            FilePath = filePath;
        }

        public string FilePath { get; }

        public void Error(Type type, string message) => Write("ERROR", type, message);

        public void ErrorFormat(Type type, string format, params object[] args) => Write("ERROR", type, Format(format, args));

        public void Info(Type type, string message) => Write("INFO", type, message);

        public void InfoFormat(Type type, string format, params object[] args) => Write("INFO", type, Format(format, args));

        private static string Format(string format, object[] args)
        {
            // With no arguments, the format text is written as it is, so a plain message
            // containing braces such as "{x}" does not throw.
            return args == null || args.Length == 0 ? format : string.Format(format, args);
        }

        private void Write(string level, Type type, string message)
        {
            // Locks per instance, so lines from threads sharing this logger do not interleave.
            lock (_lock)
            {
                // Recreates the folder on every write, so a deleted log folder comes back.
                // GetFullPath is needed because a bare file name would give an empty directory
                // name, which CreateDirectory rejects.
                Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(FilePath)));
                File.AppendAllText(FilePath, $"{DateTime.Now:yyyy-MM-dd HH:mm:ss.fff} {level} {type?.FullName}: {message}{Environment.NewLine}");
            }
        }
    }
}
