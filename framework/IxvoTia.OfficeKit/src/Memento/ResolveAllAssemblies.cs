using System;
using System.IO;
using System.Linq;
using System.Reflection;

namespace IxvoTia.OfficeKit.Memento
{
    /// <summary>
    /// Solange die Instanz lebt, findet die AppDomain Assemblies, die sie nicht selbst auflösen kann
    /// (z.B. die Plug-in-Typen in einem gespeicherten Zustand): zuerst unter den schon geladenen,
    /// dann als Datei im Ordner BaseDirectory und seinen Unterordnern (Plugins\...).
    /// </summary>
    public sealed class ResolveAllAssemblies : IDisposable
    {
        private readonly string BaseDirectory;
        private bool disposed;

        public ResolveAllAssemblies(string BaseDirectory)
        {
            this.BaseDirectory = BaseDirectory;
            AppDomain.CurrentDomain.AssemblyResolve += Resolve;
        }

        private Assembly Resolve(object sender, ResolveEventArgs args)
        {
            var Requested = new AssemblyName(args.Name);
            var Loaded = AppDomain.CurrentDomain.GetAssemblies()
                .FirstOrDefault(a => AssemblyName.ReferenceMatchesDefinition(Requested, a.GetName()));
            if (Loaded != null)
                return Loaded;
            if (string.IsNullOrEmpty(BaseDirectory) || !Directory.Exists(BaseDirectory))
                return null;
            foreach (var Extension in new[] { ".dll", ".exe" })
            {
                string File = Directory.EnumerateFiles(BaseDirectory, Requested.Name + Extension, SearchOption.AllDirectories).FirstOrDefault();
                if (File == null)
                    continue;
                var Found = AssemblyName.GetAssemblyName(File);
                if (AssemblyName.ReferenceMatchesDefinition(Requested, Found))
                    return Assembly.LoadFrom(File);
            }
            return null;
        }

        public void Dispose()
        {
            if (disposed)
                return;
            disposed = true;
            AppDomain.CurrentDomain.AssemblyResolve -= Resolve;
        }
    }
}
