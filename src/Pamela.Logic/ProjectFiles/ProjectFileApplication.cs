/*
 * Adds the selected model's controller compile entry and its three view content entries to the
 * in-memory lines of the <RootNamespace>.App project file, which the constructor reads from the
 * solution's inner directory. Validate must run and succeed before Update. It fails when any of
 * the four entries is already present, which keeps them from being added twice.
 */
using Pamela.Logic.Exceptions;
using Pamela.Logic.Helpers;
using Pamela.Logic.Properties;
using Pamela.Logic.ProjectFiles.Base;
using System.IO;
using System.Linq;

namespace Pamela.Logic.ProjectFiles
{
    internal class ProjectFileApplication : ProjectFileBase
    {
        public ProjectFileApplication(BuilderInfo info) : base(info)
        {
            this.path = string.Format("{0}\\{1}.App\\{1}.App.csproj", info.SolutionInnerDirectory, info.RootNamespace);
            this.lines = File.ReadAllLines(path).ToList();
        }

        public override bool Validate()
        {
            for (int i = 0; i < lines.Count(); i++)
            {
                if (lines[i].Contains(string.Format(Resources.ControllersCompileInclude, this.selectedModel)) ||
                lines[i].Contains(string.Format(Resources.ControllerContentIncludeAddCshtml, this.selectedModel)) ||
                lines[i].Contains(string.Format(Resources.ControllerContentIncludeEditCshtml, this.selectedModel)) ||
                lines[i].Contains(string.Format(Resources.ControllerContentIncludeIndexCshtml, this.selectedModel)))
                {
                    return false;
                }
            }

            // Assigns and returns true; a failed Validate returns false without touching
            // HasBeenValidated.
            return this.HasBeenValidated = true;
        }

        public override void Update()
        {
            if(!this.HasBeenValidated)
            {
                throw new ScaffoldingException("Valdiation needs to be performed");
            }

            for (int i = 0; i < lines.Count(); i++)
            {
                // The controller entry goes just above the first line containing the
                // compile-include marker; if no line has it, nothing is inserted.
                if (lines[i].Contains(Resources.ContainsCompileInclude))
                {
                    lines.Insert(i, string.Format(Resources.ControllersCompileInclude, this.selectedModel));
                    break;
                }     
            }

            for (int i = 0; i < lines.Count(); i++)
            {
                if (lines[i].Contains(Resources.ContainsContentInclude))
                {
                    // All three are inserted at the same index, each pushing the earlier ones
                    // down, so the list reads Index, Edit, Add, then the marker line.
                    lines.Insert(i, string.Format(Resources.ControllerContentIncludeAddCshtml, this.selectedModel));
                    lines.Insert(i, string.Format(Resources.ControllerContentIncludeEditCshtml, this.selectedModel));
                    lines.Insert(i, string.Format(Resources.ControllerContentIncludeIndexCshtml, this.selectedModel)); 
                    break;
                }
            }
        }
    }
}
