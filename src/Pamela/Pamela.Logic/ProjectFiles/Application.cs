/*
 * Edits the App project file in memory so that it references the scripts entry for the selected
 * model. Validate refuses when that entry already exists. Update inserts it after the first line
 * containing the AppUserControllersJs entry formatted with the model name. ProjectFileBase writes
 * the list back on Dispose.
 */
using System;
using System.Linq;
using System.IO;

using Pamela.Logic.ProjectFiles.Base;
using Pamela.Logic.Properties;
using Pamela.Logic.Helpers;
using Pamela.Logic.Exceptions;

namespace Pamela.Logic.ProjectFiles
{
    class ProjectFileApplication : ProjectFileBase
    {
        public ProjectFileApplication(BuilderInfo info) : base(info)
        {
            path = String.Format(@"{0}\{1}.App\{1}.App.csproj",
                info.SolutionInnerDirectory, info.RootNamespace);
            lines = File.ReadAllLines(path).ToList();
        }

        public override bool Validate()
        {
            // Each line is checked both alone and together with the next line. A file with fewer
            // than two lines is never checked and passes.
            for (int i = 0; i < lines.Count()-1; i++)
            {
                if (lines[i].Contains(String.Format(Resources.AppUserControllersScripts, selectedModel))
                        || lines[i+1].Contains(String.Format(Resources.AppUserControllersScripts, selectedModel))
                    )
                {
                    return false;
                }
            }

            return HasBeenValidated = true;
        }

        public override void Update()
        {
            if (!HasBeenValidated) throw new ScaffoldingException("Valdiation needs to be performed");

            for (int i = 0; i < lines.Count(); i++)
            {
                if (lines[i].Contains(String.Format(Resources.AppUserControllersJs, selectedModel)))
                {
                    // The pre-increment places the new line directly after the match. If no line
                    // matches, nothing is inserted.
                    lines.Insert(++i, String.Format(Resources.AppUserControllersScripts, selectedModel));
                    break;
                }
            }
        }

    }
}
