/*
 * Base for editors of a layer's .csproj file. Subclasses load the file into lines and set
 * HasBeenValidated in Validate, and Update changes lines. Dispose writes the lines back unless
 * Rollback was called first.
 */
using System;
using System.IO;
using System.Collections.Generic;

using Pamela.Logic.Helpers;
using Pamela.Logic.Exceptions;

namespace Pamela.Logic.ProjectFiles.Base
{
    public abstract class ProjectFileBase : IDisposable
    {
        protected string path;
        protected string selectedModel;
        protected List<string> lines;
        protected bool rollback;
        protected bool HasBeenValidated;

        public abstract bool Validate();
        public abstract void Update();

        protected ProjectFileBase(BuilderInfo builderInfo)
        {
            selectedModel = builderInfo.SelectedModel;
            rollback = false;
        }

        public void Dispose()
        {
            // The whole file is rewritten from the in-memory list, including lines that did not
            // change.
            if (!rollback)
                File.WriteAllLines(path, lines);
        }

        public void Rollback()
        {
            rollback = true;
        }
    }
}
