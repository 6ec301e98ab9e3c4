/*
 * Adds the selected model's context and repository compile entries to the in-memory lines of the
 * <RootNamespace>.Data project file, which the constructor reads. Validate rejects the update when
 * either entry already appears. Update throws a ScaffoldingException unless Validate has succeeded
 * first.
 */
using Pamela.Logic.Exceptions;
using Pamela.Logic.Helpers;
using Pamela.Logic.Properties;
using Pamela.Logic.ProjectFiles.Base;
using System.IO;
using System.Linq;

namespace Pamela.Logic.ProjectFiles
{
    internal class ProjectFileData : ProjectFileBase
    {
        public ProjectFileData(BuilderInfo info) : base(info)
        {
            this.path = string.Format("{0}\\{1}.Data\\{1}.Data.csproj", info.SolutionInnerDirectory, info.RootNamespace);
            this.lines = File.ReadAllLines(path).ToList();
        }

        public override bool Validate()
        {
            for (int i = 0; i < lines.Count(); i++)
            {
                if (lines[i].Contains(string.Format(Resources.DataCompileIncludeContext, this.selectedModel)) ||
                lines[i].Contains(string.Format(Resources.DataCompileIncludeRepositories, this.selectedModel)))
                {
                    return false;
                }
            }

            return this.HasBeenValidated = true;
        }

        public override void Update()
        {
            if (!this.HasBeenValidated)
            {
                throw new ScaffoldingException("Valdiation needs to be performed");
            }

            for (int i = 0; i < lines.Count(); i++)
            {
                if (lines[i].Contains(Resources.ContainsCompileInclude))
                {
                    // Both go above the first compile-include marker line; inserting at the same
                    // index twice leaves Repositories first, then Context, then the marker.
                    lines.Insert(i, string.Format(Resources.DataCompileIncludeContext, this.selectedModel));
                    lines.Insert(i, string.Format(Resources.DataCompileIncludeRepositories, this.selectedModel));
                    break;
                }
            }
        }
    }
}
