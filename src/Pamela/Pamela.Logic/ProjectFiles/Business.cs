/*
 * Edits the Business project file for the selected model. Validate fails if any of the three
 * compile entries (interface, service, validation) is already present. Update adds all three, and
 * it requires a successful Validate on the same instance first.
 */
using System;
using System.Linq;
using System.IO;

using Pamela.Logic.ProjectFiles.Base;
using Pamela.Logic.Helpers;
using Pamela.Logic.Exceptions;
using Pamela.Logic.Properties;

namespace Pamela.Logic.ProjectFiles
{
    class ProjectFileBusiness : ProjectFileBase
    {
        public ProjectFileBusiness(BuilderInfo info) : base(info)
        {
            path = String.Format(@"{0}\{1}.Business\{1}.Business.csproj",
                info.SolutionInnerDirectory, info.RootNamespace);
            lines = File.ReadAllLines(path).ToList();
        }

        public override bool Validate()
        {
            for (int i = 0; i < lines.Count(); i++)
            {
                if (lines[i].Contains(String.Format(Resources.ServiceCompileIncludeInterfaces, selectedModel))
                        || lines[i].Contains(String.Format(Resources.ServiceCompileIncludeServices, selectedModel))
                        || lines[i].Contains(String.Format(Resources.ServiceCompileIncludeValidations, selectedModel))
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
                // The entries go before the first line containing the compile-include marker. If
                // no such line exists, nothing is added.
                if (lines[i].Contains(Resources.ContainsCompileInclude))
                {
                    // Each insert uses the same index and pushes earlier inserts down. The final
                    // order is validations, services, interfaces, then the matched line.
                    lines.Insert(i, String.Format(Resources.ServiceCompileIncludeInterfaces, selectedModel));
                    lines.Insert(i, String.Format(Resources.ServiceCompileIncludeServices, selectedModel));
                    lines.Insert(i, String.Format(Resources.ServiceCompileIncludeValidations, selectedModel));
                    break;
                }
            }
        }

    }
}
