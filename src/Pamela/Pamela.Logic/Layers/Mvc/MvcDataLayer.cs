/*
 * Configures the Data layer with its project file, which is loaded in the constructor, and a
 * single repository builder. When Build runs that builder, it writes both the context partial and
 * the repository.
 */
using System.Reflection;

using Pamela.Logic.Layers.Base;
using Pamela.Logic.ProjectFiles;
using Pamela.Logic.Imps;
using Pamela.Logic.Helpers;

namespace Pamela.Logic.Layers.Mvc
{
    public class MvcDataLayer : BaseLayer
    {
        public MvcDataLayer(Assembly assembly, BuilderInfo info)
            : base(info, "Data")
        {
            projectFile = new ProjectFileData(info);
            builderCollection.Add(new RepositoryBuilder(assembly, info, layerName));
        }

        public override void Build()
        {
            foreach (var builder in builderCollection) builder.Build();
        }
    }
}
