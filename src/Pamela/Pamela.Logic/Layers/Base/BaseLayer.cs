/*
 * Base for one solution layer. It pairs that layer's project-file editor with the builders that
 * generate its source files, all sharing one BuilderInfo. Subclasses fill builderCollection and
 * projectFile in their constructors and run the builders in Build.
 */
using System.Collections.Generic;

using Pamela.Logic.Imps;
using Pamela.Logic.ProjectFiles.Base;
using Pamela.Logic.Helpers;

namespace Pamela.Logic.Layers.Base
{
    public abstract class BaseLayer
    {
        protected List<BaseBuilder> builderCollection;
        protected string layerName;
        protected ProjectFileBase projectFile;
        protected BuilderInfo builderInfo;
        
        public ProjectFileBase ProjectFile
        {
            get { return projectFile; }
            private set { }
        }


        public abstract void Build();

        public BaseLayer(BuilderInfo info, string layerName)
        {
            builderCollection = new List<BaseBuilder>();
            builderInfo = info;
            this.layerName = layerName;
        }
    }
}
