/*
 * Configures the Business layer. The constructor loads the Business project file immediately and
 * registers the service, service interface and validation builders, which Build runs in that
 * order.
 */
using System.Reflection;

using Pamela.Logic.Layers.Base;
using Pamela.Logic.ProjectFiles;
using Pamela.Logic.Imps;
using Pamela.Logic.Configurations;
using Pamela.Logic.Helpers;

namespace Pamela.Logic.Layers.Mvc
{
    public class MvcBusinessLayer : BaseLayer
    {
        public MvcBusinessLayer(Assembly assembly, BuilderInfo info)
            : base(info, "Business")
        {
            projectFile = new ProjectFileBusiness(info);
            builderCollection.Add(new ServiceBuilder(assembly, info, layerName));
            builderCollection.Add(new ServiceInterfaceBuilder(assembly, info, layerName));
            builderCollection.Add(new ValidationBuilder(assembly, info, layerName));
        }

        public override void Build()
        {
            // An exception from one builder skips the remaining builders and passes to the caller.
            foreach (var builder in builderCollection) builder.Build();
        }
    }
}
