/*
 * Command-line host for the scaffolder. It takes a solution folder, a root namespace and a model
 * name, and builds a BuilderInfo from them. It then loads the Shared assembly from the path that
 * BuilderInfo derives, and has MvcScaffoldingEngine build the model's files. Exit code 2 means the
 * argument count was wrong, 1 means a ScaffoldingException was thrown, and 0 means success.
 */
using System;
using System.Reflection;

using Pamela.Logic.Exceptions;
using Pamela.Logic.Helpers;
using Pamela.Logic.Scaffolding.Engines;

namespace Scaffold
{
    // Does the host's part: fills a BuilderInfo, loads the solution's Shared assembly and runs the engine.
    class Program
    {
        static int Main(string[] args)
        {
            if (args.Length != 3)
            {
                Console.Error.WriteLine("usage: Scaffold.exe <solution folder, ending in a separator> <root namespace> <model>");
                return 2;
            }

            var info = new BuilderInfo
            {
                SolutionDirectory = args[0],
                RootNamespace = args[1],
                SelectedModel = args[2]
            };

            try
            {
                // Only ScaffoldingException is caught here; a failure to load the assembly, or any
                // other exception, propagates out of Main.
                Assembly assembly = Assembly.LoadFrom(info.SharedAssemblyPath);
                new MvcScaffoldingEngine(assembly, info).Build();
            }
            catch (ScaffoldingException ex)
            {
                Console.Error.WriteLine(ex.Message);
                return 1;
            }

            // The summary is formatted from the inputs alone; it is not read back from the files
            // that were written.
            Console.WriteLine(String.Format("Scaffolded {0} into {1}:", info.SelectedModel, info.SolutionInnerDirectory));
            Console.WriteLine(String.Format("  {0}.App: Controllers\\{1}Controller.cs, Views\\{1}\\Index, Add and Edit.cshtml", info.RootNamespace, info.SelectedModel));
            Console.WriteLine(String.Format("  {0}.Business: Services\\{1}Service.cs, Interfaces\\I{1}Service.cs, Validations\\{1}Validation.cs", info.RootNamespace, info.SelectedModel));
            Console.WriteLine(String.Format("  {0}.Data: Context\\DatabaseContext.{1}.cs, Repositories\\{1}Repository.cs", info.RootNamespace, info.SelectedModel));
            return 0;
        }
    }
}
