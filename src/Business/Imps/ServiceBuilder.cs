/*
 * Writes the model's business service from service.template, copying the template line by line and
 * swapping each placeholder for a value from BuilderInfo. The validation placeholder gets code
 * produced by reflecting over the model type in the Shared assembly. Plural entity names come from
 * the pluralization service.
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
    class ServiceBuilder : BaseBuilder
    {
        public ServiceBuilder(Assembly assembly, BuilderInfo info, string layerName)
            : base(assembly, info, layerName, "service.template") {}

        public override void Build()
        {
            // Both streams close at the end of the block. Peek returns -1 only at end of input, so
            // every template line is copied, and WriteLine ends each output line with
            // Environment.NewLine.
            using (StreamReader sr = new StreamReader(templatePath))
            using (StreamWriter sw = new StreamWriter(builderInfo.ServiceDestinationFile))
            {
                while (sr.Peek() >= 0)
                {
                    string line = sr.ReadLine();

                    // Replacements run in order on the same string, so text inserted by an earlier
                    // one, such as the generated validation code, is also searched by the later
                    // ones. GenerateValidationCode runs again for every line.
                    line = line.Replace(Resources.Validation, GenerateValidationCode());
                    line = line.Replace(Resources.NamespaceBal, builderInfo.BusinessLayerNamespace);
                    line = line.Replace(Resources.NamespaceDal, builderInfo.DataLayerNamespace);
                    line = line.Replace(Resources.Namespace, builderInfo.RootNamespace);
                    line = line.Replace(Resources.SelectedModel, builderInfo.SelectedModel);
                    line = line.Replace(Resources.Entity, pluralizationService.Pluralize(builderInfo.SelectedModel));
                    line = line.Replace(Resources.Context, builderInfo.DatabaseContext);

                    sw.WriteLine(line);
                }
            }
        }

        private string GenerateValidationCode()
        {
            string modelName = builderInfo.SharedLayerNamespace + ".Models." + builderInfo.SelectedModel;
            Type modelType = assembly.GetType(modelName);

            StringBuilder templateBuilder = new StringBuilder();

            foreach (PropertyInfo prop in modelType.GetProperties())
            {

                // Virtual getters, such as Product.Category, and key properties get no rule; for
                // Product, that leaves Name, Stock and CategoryId.
                if (!prop.GetMethod.IsVirtual && !IsPrimaryKey(prop.Name))
                {
                    if (prop.PropertyType.Name == "String")
                    {
                        templateBuilder.Append("\t\t\t");
                        templateBuilder.Append("if (string.IsNullOrEmpty(model." + prop.Name + "))");
                        templateBuilder.Append("\r\n");
                        templateBuilder.Append("\t\t\t\t");
                        templateBuilder.Append("rules.Add(\"" + prop.Name + "\", \"" + prop.Name + " field is required\");");
                        templateBuilder.Append("\r\n");
                    }

                    // Types are matched by name, so int? (whose type name is Nullable`1) and all
                    // other types get no rule; an int holding 0 is reported as missing.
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
