/*
 * Generates the business-layer service interface for the selected model by copying a template line
 * by line and replacing placeholder tokens with names taken from BuilderInfo. BaseBuilder supplies
 * the template path, the shared settings and the pluralizer, and Build is the only entry point.
 */
using System;
using System.IO;
using System.Reflection;

using Pamela.Logic.Helpers;
using Pamela.Logic.Properties;

namespace Pamela.Logic.Imps
{
    class ServiceInterfaceBuilder : BaseBuilder
    {
        public ServiceInterfaceBuilder(Assembly assembly, BuilderInfo info, string layerName)
            : base(assembly, info, layerName, "serviceinterface.template") { }

        public override void Build()
        {
            // Example: inner directory C:\src\Shop, root Shop and model Order give
            // C:\src\Shop\Shop.Business\Interfaces\IOrderService.cs. StreamWriter creates this
            // file or overwrites it if it already exists.
            string interfaceName = String.Format(@"{0}\{1}.Business\Interfaces\I{2}Service.cs",
                builderInfo.SolutionInnerDirectory, builderInfo.RootNamespace, builderInfo.SelectedModel);

            using (StreamReader sr = new StreamReader(templatePath))
            using (StreamWriter sw = new StreamWriter(interfaceName))
            {
                while (sr.Peek() >= 0)
                {
                    string line = sr.ReadLine();

                    line = line.Replace(Resources.NamespaceBal, builderInfo.BusinessLayerNamespace);
                    line = line.Replace(Resources.NamespaceDal, builderInfo.DataLayerNamespace);
                    line = line.Replace(Resources.Namespace, builderInfo.RootNamespace);
                    line = line.Replace(Resources.SelectedModel, builderInfo.SelectedModel);
                    // The Entity token becomes the English plural of the model name, for example
                    // Order becomes Orders.
                    line = line.Replace(Resources.Entity, pluralizationService.Pluralize(builderInfo.SelectedModel));
                    line = line.Replace(Resources.Context, builderInfo.DatabaseContext);
                    sw.WriteLine(line);
                }
            }
        }
    }
}
