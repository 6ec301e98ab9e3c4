/*
 * Drives a full scaffold for one model across the App, Business and Data layers. The constructor
 * checks its inputs, creates the layers (which load their project files) and validates the project
 * files, so a model that is already present fails before anything is written. Build updates the
 * project files in memory and runs each layer's builders. On any error it marks all project files
 * for rollback so none of them is saved.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

using Pamela.Logic.Exceptions;
using Pamela.Logic.Layers.Base;
using Pamela.Logic.Layers.Mvc;
using Pamela.Logic.Helpers;

namespace Pamela.Logic.Scaffolding.Engines
{
    public class MvcScaffoldingEngine
    {
        private Assembly assembly;
        private BuilderInfo builderInfo;
        private List<BaseLayer> layersCollection;

        public MvcScaffoldingEngine(Assembly assembly, BuilderInfo builderInfo)
        {
            // Missing inputs are reported as ScaffoldingException before any layer or project file
            // is created.
            if (assembly == null) throw new ScaffoldingException("The shared assembly has not been initialized");
            if (builderInfo == null) throw new ScaffoldingException("The builder info has not ben initialized");
            if (String.IsNullOrEmpty(builderInfo.SelectedModel)) 
                throw new ScaffoldingException("The builder info attribute SelectedModel has not ben initialized");

            this.assembly = assembly;
            this.builderInfo = builderInfo;
            layersCollection = new List<BaseLayer>();

            RegisterLayers();
            ValidateProjectFiles();
        }

        public void Build()
        {
            bool errorOcurred = false;
            string errorMessage = string.Empty;

            try
            {
                UpdateProjectFiles();
                foreach (BaseLayer builder in layersCollection)
                    builder.Build();
            }
            catch (Exception ex)
            {
                // Rollback covers only the project files. Source files that builders already wrote
                // stay on disk.
                RollbackProjectFiles();
                errorOcurred = true;
                errorMessage = ex.Message;
            }
            finally
            {
                //dispose disposes the file only if there are no rollbacks
                DisposeProjectFiles();
                // The original exception is replaced by a new one that carries only its message
                // text.
                if (errorOcurred) throw new ScaffoldingException(errorMessage);
            }

        }

        private void RegisterLayers()
        {
            // This order sets both the validation order and the build order: App, then Business,
            // then Data.
            layersCollection.Add(new MvcApplicationLayer(assembly, builderInfo));
            layersCollection.Add(new MvcBusinessLayer(assembly, builderInfo));
            layersCollection.Add(new MvcDataLayer(assembly, builderInfo));
        }

        private void ValidateProjectFiles()
        {
            foreach (BaseLayer layer in layersCollection)
            {
                bool isValid = layer.ProjectFile.Validate();

                // Stops at the first layer whose project file already mentions the model.
                if (!isValid) throw new ScaffoldingException(
                   "One or more project files already contain information about the selected model");
            }
        }

        private void UpdateProjectFiles()
        {
            foreach (BaseLayer layer in layersCollection) layer.ProjectFile.Update();
        }

        private void DisposeProjectFiles()
        {
            foreach (BaseLayer layer in layersCollection) layer.ProjectFile.Dispose();
        }

        private void RollbackProjectFiles()
        {
            foreach (BaseLayer layer in layersCollection) layer.ProjectFile.Rollback();
        }
    }
}
