/*
 * Loads dependencies that the runtime cannot find from resources embedded in the running assembly,
 * by hooking assembly resolution. Call Load before any such dependency is first needed. Each call
 * adds one more handler.
 */
using System;
using System.Linq;
using System.Reflection;

namespace ComTalk.Common
{
    public static class AssemblyLoader
    {
        public static void Load()
        {
            AppDomain.CurrentDomain.AssemblyResolve += (sender, args) =>
            {
                Assembly executingAssembly = Assembly.GetExecutingAssembly();
                // This is the simple name before the first comma of the full name, e.g. "App" for
                // an assembly whose full name starts "App, ...".
                string resName = executingAssembly.FullName.Split(new[] { ',' }).First();
                string assemblyName = new AssemblyName(args.Name).Name;

                // Requests for this assembly's own satellite resources get null, so no embedded
                // DLL is looked up for them.
                if (assemblyName == resName + ".resources")
                    return null;

                // For example, a request for "Foo" looks for the resource "App.Foo.dll".
                string dllName = resName + "." + assemblyName + ".dll";

                var names = executingAssembly.GetManifestResourceNames();
                using (var stream = executingAssembly.GetManifestResourceStream(dllName))
                {
                    // A missing resource returns null, so resolution fails as if there were no
                    // handler.
                    if (stream == null)
                        return null;

                    var assemblyData = new Byte[stream.Length];
                    stream.Read(assemblyData, 0, assemblyData.Length);
                    return Assembly.Load(assemblyData);
                }

            };
        }
    }
}
