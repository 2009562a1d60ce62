using System.IO;

namespace Sydano.Utils
{
    /// <summary>
    /// Keeps one settings object of type T in a file, written by the given serializer.
    /// </summary>
    public static class SimpleConfigManager<T> where T : class, new()
    {
        private static string _file;
        private static ISydanoVariablesSerializer<T> _serializer;

        public static T Current { get; private set; }

        public static void Initialize(string file, ISydanoVariablesSerializer<T> serializer)
        {
            _file = file;
            _serializer = serializer;
        }

        /// <summary>
        /// Reads the file; without one, Current is a new T with its defaults.
        /// </summary>
        public static void LoadFromFile()
        {
            Current = File.Exists(_file) ? _serializer.Deserialize(File.ReadAllText(_file)) : new T();
        }

        public static void SaveToFile()
        {
            File.WriteAllText(_file, _serializer.Serialize(Current));
        }
    }
}
