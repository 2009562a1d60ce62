/*
 * Builds the file name once, from the path and the date at construction, and keeps one append
 * stream open for the logger's life, so a logger that runs past midnight keeps writing to its
 * first file. Each Log* call adds one line under a lock, and TryClearLogs trims older files found
 * by prefix and extension.
 */
using System;
using System.IO;
using System.Linq;

namespace Sydano.Logger
{
    /// <summary>
    /// Writes time-stamped lines to one log file a day. The path names either a folder, where the
    /// files are called name_yyyy-MM-dd.log, or a file, whose name gets the date before its extension.
    /// </summary>
    public class SydanoFileLogger : IDisposable
    {
        private readonly string _folder;
        private readonly string _prefix;
        private readonly string _extension;
        private readonly StreamWriter _writer;
        private readonly object _lock = new object();

        public SydanoFileLogger(string path, string name)
        {
            path = path.Replace('\\', Path.DirectorySeparatorChar);
            _extension = Path.GetExtension(path);
            // A path without an extension is a folder: logs with name app gives
            // logs/app_yyyy-MM-dd.log, while logs/app.txt gives logs/app_yyyy-MM-dd.txt; a folder
            // name with a dot counts as a file.
            if (_extension.Length == 0)
            {
                _folder = path;
                _prefix = name;
                _extension = ".log";
            }
            else
            {
                _folder = Path.GetDirectoryName(path);
                _prefix = Path.GetFileNameWithoutExtension(path);
            }
            // A bare file name has no folder part, so the file goes under the working folder.
            _folder = Path.GetFullPath(string.IsNullOrEmpty(_folder) ? "." : _folder);
            Directory.CreateDirectory(_folder);
            FilePath = Path.Combine(_folder, $"{_prefix}_{DateTime.Now:yyyy-MM-dd}{_extension}");
            // FileShare.ReadWrite lets other writers open the same file, and AutoFlush hands each
            // line to the file at once.
            _writer = new StreamWriter(new FileStream(FilePath, FileMode.Append, FileAccess.Write, FileShare.ReadWrite)) { AutoFlush = true };
        }

        public string FilePath { get; }

        public void LogDebug(string message) => Write("DEBUG", message);

        public void LogInfo(string message) => Write("INFO", message);

        public void LogWarning(string message) => Write("WARN", message);

        public void LogError(string message) => Write("ERROR", message);

        private void Write(string level, string message)
        {
            lock (_lock)
            {
                _writer.WriteLine($"{DateTime.Now:yyyy-MM-dd HH:mm:ss.fff} [{level}] {message}");
            }
        }

        /// <summary>
        /// Deletes all but the newest <paramref name="keep"/> log files of this logger.
        /// </summary>
        public void TryClearLogs(int keep)
        {
            // The dated names sort in time order, so the newest keep files are spared; a keep of
            // zero or less deletes every match, and any other file with the same prefix and
            // extension also counts.
            var old = Directory.GetFiles(_folder, $"{_prefix}_*{_extension}")
                .OrderByDescending(file => Path.GetFileName(file), StringComparer.Ordinal)
                .Skip(keep);
            foreach (var file in old)
            {
                try
                {
                    // A file that cannot be deleted, such as one still open, is left in place.
                    File.Delete(file);
                }
                catch (IOException)
                {
                }
            }
        }

        public void Dispose()
        {
            // The lock keeps Dispose from closing the writer in the middle of a line; a later Log*
            // call throws ObjectDisposedException.
            lock (_lock)
            {
                _writer.Dispose();
            }
        }
    }
}
