/*
 * Writes a validation class for the selected model from a template and fills one placeholder with
 * generated checks. The checks come from reflecting over the model type in the supplied assembly.
 * Build writes the file only when it does not already exist, so an earlier validation file is kept
 * as it is. GenerateValidationCode returns C# source text with one required-field check for each
 * eligible string or int property.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;
using System.Reflection;

using Pamela.Logic.Helpers;
using Pamela.Logic.Properties;

namespace Pamela.Logic.Imps
{
    class ValidationBuilder : BaseBuilder
    {
        public ValidationBuilder(Assembly assembly, BuilderInfo info, string layerName)
            : base(assembly, info, layerName, "validator.template") { }

        public override void Build()
        {
            string validationName = String.Format(@"{0}\{1}.Business\Validations\{2}Validation.cs",
                builderInfo.SolutionInnerDirectory, builderInfo.RootNamespace, builderInfo.SelectedModel);

            if (!File.Exists(validationName))
            {
                using (StreamReader sr = new StreamReader(templatePath))
                using (StreamWriter sw = new StreamWriter(validationName))
                {
                    while (sr.Peek() >= 0)
                    {
                        string line = sr.ReadLine();

                        // The generated checks are rebuilt for every template line, and the text
                        // does not depend on which line is being processed.
                        line = line.Replace(Resources.Validation, GenerateValidationCode());
                        line = line.Replace(Resources.NamespaceBal, builderInfo.BusinessLayerNamespace);
                        line = line.Replace(Resources.NamespaceDal, builderInfo.DataLayerNamespace);
                        line = line.Replace(Resources.Namespace, builderInfo.RootNamespace);
                        line = line.Replace(Resources.SelectedModel, builderInfo.SelectedModel);

                        sw.WriteLine(line);
                    }
                }
            }
        }

        private string GenerateValidationCode()
        {
            StringBuilder templateBuilder = new StringBuilder();

            // The model is looked up by its full name under the Shared layer's Models namespace,
            // for example Shop.Shared.Models.Order.
            string modelName = builderInfo.SharedLayerNamespace + ".Models." + builderInfo.SelectedModel;
            Type modelType = assembly.GetType(modelName);

            foreach (PropertyInfo prop in modelType.GetProperties())
            {

                // Properties with a virtual getter get no check. Neither do primary-key names such
                // as Id, or OrderId for model Order.
                if (!prop.GetMethod.IsVirtual && !IsPrimaryKey(prop.Name))
                {
                    // Example: a string property Title produces an IsNullOrEmpty test on
                    // model.Title, followed by rules.Add("Title", "Title field is required"). Both
                    // lines are indented with tabs and end in CRLF.
                    if (prop.PropertyType.Name == "String")
                    {
                        templateBuilder.Append("\t\t\t");
                        templateBuilder.Append("if (string.IsNullOrEmpty(model." + prop.Name + "))");
                        templateBuilder.Append("\r\n");
                        templateBuilder.Append("\t\t\t\t");
                        templateBuilder.Append("rules.Add(\"" + prop.Name + "\", \"" + prop.Name + " field is required\");");
                        templateBuilder.Append("\r\n");
                    }

                    // For Int32 properties the value 0 counts as missing. Nullable ints have the
                    // type name Nullable`1, so they match neither branch and are skipped.
                    if (prop.PropertyType.Name == "Int32")
                    {
                        templateBuilder.Append("\t\t\t");
                        templateBuilder.Append("if (model." + prop.Name + " == 0)");
                        templateBuilder.Append("\r\n");
                        templateBuilder.Append("\t\t\t\t");
                        templateBuilder.Append("rules.Add(\"" + prop.Name + "\", \"" + prop.Name + " field is required\");");
                        templateBuilder.Append("\r\n");
                    }
                }
            }

            return templateBuilder.ToString();
        }
    }
}
