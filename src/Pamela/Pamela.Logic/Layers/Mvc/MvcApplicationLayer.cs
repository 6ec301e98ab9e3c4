/*
 * Configures the App layer. The constructor loads the App project file immediately and registers
 * the controller and view builders, which Build runs in that order.
 */
using System.Reflection;

using Pamela.Logic.Layers.Base;
using Pamela.Logic.ProjectFiles;
using Pamela.Logic.Imps;
using Pamela.Logic.Helpers;

namespace Pamela.Logic.Layers.Mvc
{
    public class MvcApplicationLayer : BaseLayer
    {
        public MvcApplicationLayer(Assembly assembly, BuilderInfo info)
            : base(info, "App")
        {
            projectFile = new ProjectFileApplication(info);
            builderCollection.Add(new ControllerBuilder(assembly, info, layerName));
            builderCollection.Add(new ViewBuilder(assembly, info, layerName));
        }

        public override void Build()
        {
            // The first builder that throws stops the rest.
            foreach (var builder in builderCollection) builder.Build();
        }


    }
}
