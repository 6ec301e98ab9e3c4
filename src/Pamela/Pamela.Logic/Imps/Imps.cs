/*
 * BaseBuilder is the common base for the code generators. It stores the model assembly,
 * BuilderInfo and layer name, resolves the template path under the configured templates folder,
 * and offers key-name tests for subclasses. Each subclass implements Build to read a template and
 * write generated files. ControllerBuilder fills a controller template and expands two ViewBag
 * placeholders with select-list code built by reflection from the model's virtual, non-generic
 * properties.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Globalization;
using System.Reflection;
using System.Data.Entity.Design.PluralizationServices;

using Pamela.Logic.Helpers;
using Pamela.Logic.Configurations;
using Pamela.Logic.Properties;

namespace Pamela.Logic.Imps
{
    public abstract class BaseBuilder
    {
        protected string SourceDirectory { 
            get 
            {
                // Reads the configuration on every access and appends a backslash, so template
                // file names can be concatenated directly.
                return Config.GetTemplatesPath() + "\\"; 
            } 
        }

        protected Assembly assembly;
        protected BuilderInfo builderInfo;
        protected string templatePath;
        protected string layerName;
        /// <summary>
        /// English pluralizer that turns a model name into the entity set name, for example Order
        /// becomes Orders.
        /// </summary>
        protected PluralizationService pluralizationService = 
            PluralizationService.CreateService(new CultureInfo("en-US"));

        public abstract void Build();

        public BaseBuilder(Assembly assembly, BuilderInfo info, string layerName, string templateFile = null)
        {
            this.assembly = assembly;
            this.builderInfo = info;
            this.layerName = layerName;
            
            if (templateFile == null)
            {
                // Builders that pass no template name, such as RepositoryBuilder, get an empty
                // path and must build their own template paths.
                templatePath = String.Empty;
            }
            else
            {
                this.templatePath = SourceDirectory + templateFile;
            }
        }

        protected string RemoveId(string name)
        {
            // The name must have at least two characters. Example: CategoryId gives Category,
            // while Name is returned unchanged.
            string lastTwoCharacters = name.Substring(name.Count() - 2);
            if (lastTwoCharacters.ToLowerInvariant() == "id")
                return name.Substring(0, name.Count() - 2);

            return name;
        }

        protected bool IsPrimaryKey(string name)
        {
            // Example for model Order: Id, ID and orderid all match without regard to case, but
            // CustomerId does not.
            if (name.ToLowerInvariant() == "id") return true;
            if (name.ToLowerInvariant() == (builderInfo.SelectedModel + "id").ToLowerInvariant()) return true;
            
            return false;
        }

        protected bool IsForeignKey(string name)
        {
            // Any other name ending in id, in any case, counts as a foreign key. For example,
            // CustomerId qualifies, but OrderId for model Order does not.
            if (IsPrimaryKey(name)) return false;

            if (name.EndsWith("id", StringComparison.OrdinalIgnoreCase)) return true;

            return false;
        }
    }

    class ControllerBuilder : BaseBuilder
    {
        private Type modelType;

        public ControllerBuilder(Assembly assembly, BuilderInfo info, string layerName)
            : base(assembly, info, layerName, "controlleragg.template")
        {
            // The model type is resolved once, by the full name Root.Shared.Models.Model, and
            // reused by both ViewBag generators.
            modelType = this.assembly.GetType(
                string.Format("{0}.Shared.Models.{1}",
                builderInfo.RootNamespace, builderInfo.SelectedModel));
        }

        public override void Build()
        {
            // Template lines are copied to BuilderInfo.ControllerDestinationFile, which is created
            // or overwritten, after each placeholder is replaced in turn.
            using (StreamReader sr = new StreamReader(templatePath))
            {
                using (StreamWriter sw = new StreamWriter(builderInfo.ControllerDestinationFile))
                {
                    while (sr.Peek() >= 0)
                    {
                        string line = sr.ReadLine();

                        line = line.Replace(Resources.BusinessLayerNamespace, builderInfo.BusinessLayerNamespace);
                        line = line.Replace(Resources.DataLayerNamespace, builderInfo.DataLayerNamespace);
                        line = line.Replace(Resources.Namespace, builderInfo.RootNamespace);
                        line = line.Replace(Resources.SelectedModel, builderInfo.SelectedModel);
                        // Lower-cased model name, for example Order becomes order.
                        line = line.Replace(Resources.SelectedModelSmallCaps, builderInfo.SelectedModel.ToLower());
                        line = line.Replace(Resources.Entity, pluralizationService.Pluralize(builderInfo.SelectedModel));

                        // Both ViewBag blocks are generated again for every line. Lines without
                        // the tokens pass through unchanged.
                        line = line.Replace(Resources.ViewBagAdd, CreateAddActionMethodViewBagTemplate());
                        line = line.Replace(Resources.ViewBagEdit, CreateEditActionMethodViewBagTemplate());

                        sw.WriteLine(line);
                    }
                }
            }
        }

        private string CreateAddActionMethodViewBagTemplate()
        {
            StringBuilder templateBuilder = new StringBuilder();

            foreach (PropertyInfo prop in modelType.GetProperties())
            {

                // Only virtual properties with a non-generic type are used, so single references
                // qualify and generic collection properties are skipped.
                if (prop.GetMethod.IsVirtual)
                {
                    if (!prop.PropertyType.IsGenericType)
                    {
                        // Example: a virtual property Category yields var categoryService = new
                        // CategoryService(); then ViewBag.categoryId = new
                        // SelectList(categoryService.List(), "CategoryId", "CategoryName"); with a
                        // CRLF and three tabs between the two statements.
                        templateBuilder.Append(
                            string.Format("var {0}Service = new {1}Service();\r\n\t\t\t",
                            prop.Name.ToLowerInvariant(), prop.Name));
                        templateBuilder.Append(
                            string.Format("ViewBag.{0}Id = new SelectList({0}Service.List(), \"{1}Id\", \"{1}Name\");",
                            prop.Name.ToLowerInvariant(), prop.Name));
                    }
                }
            }

            return templateBuilder.ToString();
        }


        private string CreateEditActionMethodViewBagTemplate()
        {
            StringBuilder templateBuilder = new StringBuilder();

            foreach (PropertyInfo prop in modelType.GetProperties())
            {

                if (prop.GetMethod.IsVirtual)
                {
                    if (!prop.PropertyType.IsGenericType)
                    {
                        templateBuilder.Append(
                            string.Format("var {0}Service = new {1}Service();\r\n\t\t\t\t",
                            prop.Name.ToLowerInvariant(), prop.Name));
                        // Differs from the add version in two ways: one more tab follows the CRLF,
                        // and model.CategoryId is passed as the selected value.
                        templateBuilder.Append(
                            string.Format("ViewBag.{0}Id = new SelectList({0}Service.List(), \"{1}Id\", \"{1}Name\", model.{1}Id);",
                            prop.Name.ToLowerInvariant(), prop.Name));
                    }
                }
            }

            return templateBuilder.ToString();
        }
    }
}
