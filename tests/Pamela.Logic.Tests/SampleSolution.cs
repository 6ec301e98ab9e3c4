/*
 * Test helper that copies the sample solution into its own temporary folder, builds a BuilderInfo
 * and loads the Shared assembly. It then reads and writes files relative to the solution's inner
 * folder, and deletes the whole copy on Dispose.
 */
using System;
using System.IO;
using System.Reflection;
using Microsoft.Win32;

using Pamela.Logic.Helpers;

namespace Pamela.Logic.Tests
{
    // A fresh copy of examples/solution in a temporary folder, as the host hands it to the engine,
    // with the checkout recorded as the install folder, as the installer records it.
    public class SampleSolution : IDisposable
    {
        /// <summary>
        /// Computed once per test run, when the type is first used.
        /// </summary>
        public static readonly string Checkout = FindCheckout();

        public BuilderInfo Info { get; private set; }
        public Assembly Shared { get; private set; }

        public SampleSolution(string model)
        {
            // Written on every construction, before anything else; this needs rights to write
            // under HKEY_LOCAL_MACHINE.
            Registry.SetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\CyteDex", "InstallPath", Checkout);

            // A GUID in N format is 32 hex digits, so concurrent instances never share a folder.
            string folder = Path.Combine(Path.GetTempPath(), "pamela-" + Guid.NewGuid().ToString("N"));
            Copy(Path.Combine(Checkout, "examples", "solution"), folder);

            Info = new BuilderInfo
            {
                SolutionDirectory = folder + Path.DirectorySeparatorChar,
                RootNamespace = "Shop",
                SelectedModel = model
            };
            Shared = Assembly.LoadFrom(Info.SharedAssemblyPath);
        }

        // path: relative to the Shop folder, with / between folders
        public string Read(string path)
        {
            return File.ReadAllText(Path.Combine(Info.SolutionInnerDirectory, path));
        }

        public void Write(string path, string text)
        {
            File.WriteAllText(Path.Combine(Info.SolutionInnerDirectory, path), text);
        }

        public void Dispose()
        {
            Directory.Delete(Info.SolutionDirectory, true);
        }

        private static string FindCheckout()
        {
            var folder = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            // Walks up from the test binaries' folder to the first ancestor that holds
            // examples/solution.
            while (!Directory.Exists(Path.Combine(folder.FullName, "examples", "solution")))
                folder = folder.Parent;

            return folder.FullName;
        }

        private static void Copy(string from, string to)
        {
            // Copies depth-first; File.Copy does not overwrite, which is fine here because the
            // target folder is new.
            Directory.CreateDirectory(to);
            foreach (string file in Directory.GetFiles(from))
                File.Copy(file, Path.Combine(to, Path.GetFileName(file)));
            foreach (string folder in Directory.GetDirectories(from))
                Copy(folder, Path.Combine(to, Path.GetFileName(folder)));
        }
    }
}
