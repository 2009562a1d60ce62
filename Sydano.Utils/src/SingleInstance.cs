using System;
using System.IO;
using System.Reflection;

namespace Sydano.Utils
{
    /// <summary>
    /// Refuses a second copy of the program while the first runs, by a lock on a file in the
    /// temporary folder that is held until the process ends.
    /// </summary>
    public class SingleInstance
    {
        private FileStream _lockFile;

        public void LockSingleInstance()
        {
            var name = Assembly.GetEntryAssembly().GetName().Name;
            _lockFile = new FileStream(Path.Combine(Path.GetTempPath(), name + ".instance.lock"),
                FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);
            try
            {
                _lockFile.Lock(0, 1);
            }
            catch (IOException)
            {
                Console.Error.WriteLine(name + " is already running.");
                Environment.Exit(1);
            }
        }
    }
}
