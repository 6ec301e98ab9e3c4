/*
 * Holds the user's choices (solution folder, root namespace and model name) and derives the layer
 * namespaces, project folders and output paths from them by plain string concatenation. The
 * derived properties have empty setters, so assigning to them has no effect.
 */
using System;

namespace Pamela.Logic.Helpers
{
    public class BuilderInfo
    {
        public string SolutionDirectory { get; set; }

        public string SolutionInnerDirectory
        {
            get
            {
                // No separator is added here, so SolutionDirectory must end with one. For example,
                // C:\src\ plus Shop gives C:\src\Shop.
                var result = String.Format("{0}{1}", SolutionDirectory, RootNamespace);
                return result;
            }
            private set { }
        }

        public string SelectedModel { get; set; }
        public string RootNamespace { get; set; }

        public string ApplicationLayerNamespace
        {
            get
            {
                var result = String.Format("{0}.App", RootNamespace);
                return result;
            }
            private set { }
        }

        public string BusinessLayerNamespace
        {
            get
            {
                var result = String.Format("{0}.Business", RootNamespace);
                return result;
            }
            private set { }
        }

        public string DataLayerNamespace
        {
            get
            {
                var result = String.Format("{0}.Data", RootNamespace);
                return result;
            }
            private set { }
        }

        public string SharedLayerNamespace
        {
            get
            {
                var result = String.Format("{0}.Shared", RootNamespace);
                return result;
            }
            private set { }
        }

        public string ModelNamespace
        {
            get
            {
                // Equals SharedLayerNamespace plus .Models. The public setter ignores its value.
                var result = String.Format("{0}.Shared.Models", RootNamespace);
                return result;
            }
            set { }
        }

        public string SharedAssemblyPath
        {
            get
            {
                // Example: C:\src\ and Shop give
                // C:\src\Shop\Shop.Shared\bin\debug\Shop.Shared.dll.
                var result = String.Format(@"{0}{1}\{1}.Shared\bin\debug\{1}.Shared.dll", SolutionDirectory, RootNamespace);
                return result;
            }
            set { }
        }

        public string DatabaseContext
        {
            // Fixed name that the builders substitute for the context token. The setter does
            // nothing.
            get { return "DatabaseContext"; }
            private set { }
        }

        public string ControllerDestinationFile
        {
            get
            {
                // Example for model Order: C:\src\Shop\Shop.App\Controllers\OrderController.cs.
                // ControllerBuilder uses this as its output file.
                return SolutionInnerDirectory + "\\" + RootNamespace +
                                ".App\\Controllers\\" + SelectedModel + "Controller.cs";
            }
        }

        public string ServiceDestinationFile
        {
            get
            {
                // Follows the same pattern inside the Business project, for example
                // Shop.Business\Services\OrderService.cs.
                return SolutionInnerDirectory + "\\" + RootNamespace +
                                ".Business\\Services\\" + SelectedModel + "Service.cs";
            }
        }
    }
}
