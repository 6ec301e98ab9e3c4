/*
 * Generates two data-layer source files for the selected model: a partial database context file
 * and a repository class. No template name is passed to BaseBuilder, so templatePath stays empty
 * and each method builds its own template path from SourceDirectory. Both methods rewrite their
 * template line by line with placeholder substitution.
 */
using System;
using System.IO;
using System.Reflection;

using Pamela.Logic.Helpers;
using Pamela.Logic.Properties;

namespace Pamela.Logic.Imps
{
    class RepositoryBuilder : BaseBuilder
    {
        public RepositoryBuilder(Assembly assembly, BuilderInfo info, string layerName) 
            : base(assembly, info, layerName) {}

        public override void Build()
        {
            // The context file is written first, then the repository. An exception in the first
            // step means the second file is never written.
            GenerateContextCode();
            GenerateRepositoryCode();
        }

        private void GenerateRepositoryCode()
        {
            string repositoryPath = SourceDirectory + "repository.template";
            // Example: inner directory C:\src\Shop, root Shop, layer Data and model Order give
            // C:\src\Shop\Shop.Data\Repositories\OrderRepository.cs.
            string destFile = builderInfo.SolutionInnerDirectory + "\\" + builderInfo.RootNamespace
                + "." + layerName + "\\Repositories\\" + builderInfo.SelectedModel + "Repository.cs";

            using (StreamReader sr = new StreamReader(repositoryPath))
                using (StreamWriter sw = new StreamWriter(destFile))
            {
                while (sr.Peek() >= 0)
                {
                    string line = sr.ReadLine();
                    line = line.Replace(Resources.NamespaceDal, builderInfo.DataLayerNamespace);
                    line = line.Replace(Resources.Namespace, builderInfo.RootNamespace);
                    line = line.Replace(Resources.SelectedModel, builderInfo.SelectedModel);
                    sw.WriteLine(line);
                }
            }
        }

        public void GenerateContextCode()
        {
            string repositoryPath = SourceDirectory + "partialdbcontext.template";
            // The same example gives C:\src\Shop\Shop.Data\Context\DatabaseContext.Order.cs. That
            // is one partial context file per model, overwritten if it already exists.
            string destFile = builderInfo.SolutionInnerDirectory + "\\" + builderInfo.RootNamespace
                + "." + layerName + "\\Context\\DatabaseContext." + builderInfo.SelectedModel + ".cs";

            using (StreamReader sr = new StreamReader(repositoryPath))
            using (StreamWriter sw = new StreamWriter(destFile))
            {
                while (sr.Peek() >= 0)
                {
                    string line = sr.ReadLine();
                    // The Entity token becomes the pluralized model name, for example Order
                    // becomes Orders.
                    line = line.Replace(Resources.Entity, pluralizationService.Pluralize(builderInfo.SelectedModel));
                    line = line.Replace(Resources.Namespace, builderInfo.RootNamespace);
                    line = line.Replace(Resources.SelectedModel, builderInfo.SelectedModel);
                    sw.WriteLine(line);
                }
            }
        }
    }
}
