/*
 * Resolves assemblies the runtime cannot find by loading "<simple name>.dll" from a configured
 * folder, and logs each hit or miss through an optional callback.
 */
using System;
using System.IO;
using System.Reflection;

namespace Sydano.Utils
{
    public class SydanoAssemblyResolver
    {
        private readonly string _directory;
        private Action<string> _log;

        public SydanoAssemblyResolver(string dir)
        {
            _directory = dir;
        }

        public Action<string> Log
        {
            get => _log;
            set
            {
                _log = value;
            }
        }

        private Assembly LoadAssembly(string name)
        {
            // A relative folder is taken under the application base directory, and a rooted one is
            // used as is.
            var assemblyPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, _directory, name) + ".dll";
            if (Path.IsPathRooted(_directory))
            {
                assemblyPath = Path.Combine(_directory, name) + ".dll";
            }
            if (!File.Exists(assemblyPath))
            {
                Log?.Invoke("ResolveAsm -- error -- " + assemblyPath + " not found");
                // Returning null leaves the assembly unresolved, so the load fails as it would
                // with no handler.
                return null;
            }

            Log?.Invoke("ResolveAsm -- info -- " + assemblyPath);

            return Assembly.LoadFrom(assemblyPath);
        }

        public Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            // Only the simple name is kept, so version, culture and public key token are ignored
            // when choosing the file.
            var assemblyName = new AssemblyName(args.Name);
            return LoadAssembly(assemblyName.Name);
        }
    }
}
