/*
 * Edits the Data project file for the selected model. Validate fails when the repository compile
 * entry already exists. Update, allowed only after a successful Validate, adds that entry once.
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
    class ProjectFileData : ProjectFileBase
    {

        public ProjectFileData(BuilderInfo info) : base(info)
        {
            path = String.Format(@"{0}\{1}.Data\{1}.Data.csproj", 
                info.SolutionInnerDirectory, info.RootNamespace);
            lines = File.ReadAllLines(path).ToList();
        }

        public override bool Validate()
        {
            for (int i = 0; i < lines.Count(); i++)
            {
                if (lines[i].Contains(String.Format(Resources.DataCompileIncludeRepository, selectedModel))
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
                if (lines[i].Contains(Resources.ContainsCompileInclude))
                {
                    // Inserted at the index of the first line containing the compile-include
                    // marker, so the entry lands just before that line. With no such line the file
                    // stays as it was read.
                    lines.Insert(i, String.Format(Resources.DataCompileIncludeRepository, selectedModel));
                    break;
                }
            }
        }
    }
}
