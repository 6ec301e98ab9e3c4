/*
 * Generates the Index, Add and Edit Razor views for one selected model by copying three template
 * files line by line and substituting placeholder tokens. The constructor fixes the template paths
 * and creates the target Views folder, and Build then writes the three views in turn. Table
 * headers, table cells and form fields come from reflecting over the model type loaded from the
 * given assembly. Virtual, key and related-type properties are handled specially, and each
 * fragment is spliced in where its token appears. Shared settings come from builderInfo and the
 * base class.
 */
using Pamela.Logic.Helpers;
using Pamela.Logic.Properties;
using System;
using System.Linq;
using System.Text;
using System.Reflection;
using System.IO;

namespace Pamela.Logic.Imps
{
    internal class ViewBuilder : BaseBuilder
    {
        /// <summary>
        /// Full paths of the three template files, built by plain concatenation, so SourceDirectory
        /// must already end with a path separator.
        /// </summary>
        string index_source;
        string add_source;
        string edit_source;
        /// <summary>
        /// Decides whether the layout token becomes a Layout assignment or an empty string; it
        /// starts out false.
        /// </summary>
        bool includeMasterPage = false;
        string layout;

        // Destination
        string TargetDirectory;

        public ViewBuilder(Assembly assembly, BuilderInfo info, string layerName)
            : base(assembly, info, layerName)
        {
            index_source = this.SourceDirectory + "index.template";
            add_source = this.SourceDirectory + "add.template";
            edit_source = this.SourceDirectory + "edit.template";
            // Views go under <SolutionInnerDirectory>\<RootNamespace>.App\Views\<SelectedModel>;
            // for example, RootNamespace Shop and model Product give ...\Shop.App\Views\Product.
            this.TargetDirectory = this.builderInfo.SolutionInnerDirectory + "\\" + this.builderInfo.RootNamespace + ".App\\Views\\" + this.builderInfo.SelectedModel;
            // Creating the folder here lets the StreamWriters in the Generate methods open their
            // files; CreateDirectory does nothing if the folder already exists.
            Directory.CreateDirectory(this.TargetDirectory);
        }

        /// <summary>
        /// Writes Index.cshtml, Add.cshtml and Edit.cshtml in that order, overwriting files of
        /// those names; an exception in one view stops the later ones.
        /// </summary>
        public override void Build()
        {
            GenerateIndexViewCode();
            GenerateAddViewCode();
            GenerateEditViewCode();
        }

        private string GenerateLayoutTemplate()
        {
            // Yields a tab-indented Razor line assigning the stored layout value to Layout, or
            // nothing when the master page is off.
            return includeMasterPage == true ? "\tLayout = \"" + this.layout + "\";" : string.Empty;
        }

        private string GenerateHeaderTemplate()
        {
            StringBuilder sb = new StringBuilder();

            // The model is looked up by full name <SharedLayerNamespace>.Models.<SelectedModel>;
            // if the assembly has no such type, GetType returns null and GetProperties throws.
            Type type = assembly.GetType(builderInfo.SharedLayerNamespace + ".Models." + builderInfo.SelectedModel);
            var properties = type.GetProperties();

            // headers
            foreach (var property in properties)
            {
                // Only scalar columns are shown: virtual getters (navigation properties), the
                // primary key, and properties whose type name starts with RootNamespace are
                // skipped.
                if (!property.GetMethod.IsVirtual && // lazy loading
                    !IsPrimaryKey(property.Name) && // no need to display the PrimaryKey
                    !property.PropertyType.Name.StartsWith(builderInfo.RootNamespace)) // compledx type, its a reference to another class 
                {
                    sb.Append("\t\t<th>");
                    sb.Append("\r\n");

                    // A foreign key is shown through its navigation property: the RemoveId result
                    // serves both as the navigation name and as the prefix of a <Name>Name
                    // property on it, so the related class must expose such a property.
                    if (!IsForeignKey(property.Name))
                        sb.Append("\t\t\t@Html.DisplayNameFor(m => m." + property.Name + ")");
                    else
                    {
                        string fkName = RemoveId(property.Name);
                        sb.Append("\t\t\t@Html.DisplayNameFor(m => m." + fkName + "." + fkName + "Name)");
                    }

                    sb.Append("\r\n");
                    sb.Append("\t\t</th>");
                    sb.Append("\r\n");
                }
            }

            // Each column yields a <th> block with tab indentation and CRLF line ends, ready to
            // drop into the template's header row.
            return sb.ToString();
        }

        /// <summary>
        /// Uses the same filter and property order as GenerateHeaderTemplate, so every header lines
        /// up with its cell.
        /// </summary>
        private string GenerateDataTemplate()
        {
            StringBuilder sb = new StringBuilder();

            Type type = assembly.GetType(builderInfo.SharedLayerNamespace + ".Models." + builderInfo.SelectedModel);
            var properties = type.GetProperties();

            // data
            foreach (var property in properties)
            {
                if (!property.GetMethod.IsVirtual && // lazy loading
                    !IsPrimaryKey(property.Name) && // no need to display the PrimaryKey
                    !property.PropertyType.Name.StartsWith(builderInfo.RootNamespace)) // compledx type, its a reference to another class 
                {
                    sb.Append("\t\t<td>");
                    sb.Append("\r\n");

                    // The generated expressions read from item rather than the lambda parameter,
                    // so the template must place this fragment where a loop variable named item is
                    // in scope.
                    if (!IsForeignKey(property.Name))
                        sb.Append("\t\t\t@Html.DisplayFor(m => item." + property.Name + ")");
                    else
                    {
                        string fkName = RemoveId(property.Name);
                        sb.Append("\t\t\t@Html.DisplayFor(m => item." + fkName + "." + fkName + "Name)");
                    }

                    sb.Append("\r\n");
                    sb.Append("\t\t</td>");
                    sb.Append("\r\n");
                }
            }

            return sb.ToString();
        }

        private string GenerateAddFieldsTemplate()
        {
            StringBuilder sb = new StringBuilder();

            Type type = assembly.GetType(builderInfo.SharedLayerNamespace + ".Models." + builderInfo.SelectedModel);
            var properties = type.GetProperties();

            foreach (var property in properties)
            {
                // Keys are left out of the create form: a property is skipped when its lowercase
                // name is id or the model name plus id (ProductId for model Product), and virtual
                // getters are skipped too.
                if (!property.GetMethod.IsVirtual && // lazy loading
                    property.Name.ToLowerInvariant() != "id" && // propably primary key
                    property.Name.ToLowerInvariant() != ("id") && // propably primary key
                    property.Name.ToLowerInvariant() != (builderInfo.SelectedModel.ToLowerInvariant() + "id")) // propably primary key
                {
                    sb.Append("\t\t<div class=\"editor-label\">");
                    sb.Append("\r\n");
                    sb.Append("\t\t\t@Html.LabelFor(m => m." + property.Name + ")");
                    sb.Append("\r\n");
                    sb.Append("\t\t</div>");
                    sb.Append("\r\n");
                    sb.Append("\t\t<div class=\"editor-field\">");
                    sb.Append("\r\n");

                    // Any other name ending in id, in any case, such as CategoryId, becomes a
                    // drop-down named after the property with an empty first option; MVC looks up
                    // that name in ViewData for the list items.
                    if (!property.Name.EndsWith("id", StringComparison.OrdinalIgnoreCase))
                    {
                        sb.Append("\t\t\t@Html.EditorFor(m => m." + property.Name + ")");
                    }
                    else
                    {
                        sb.Append("\t\t\t@Html.DropDownList(\"" + property.Name + "\", String.Empty)");
                    }

                    sb.Append("\r\n");
                    sb.Append("\t\t\t@Html.ValidationMessageFor(m => m." + property.Name + ")");
                    sb.Append("\r\n");
                    sb.Append("\t\t</div>");
                    sb.Append("\r\n");
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Like GenerateAddFieldsTemplate, but key properties are kept as hidden inputs so the id
        /// is posted back with the edited values.
        /// </summary>
        private string GenerateEditFieldsTemplate()
        {
            StringBuilder sb = new StringBuilder();

            Type type = assembly.GetType(builderInfo.SharedLayerNamespace + ".Models." + builderInfo.SelectedModel);
            var properties = type.GetProperties();

            foreach (var property in properties)
            {
                if (!property.GetMethod.IsVirtual) // lazy loading
                {
                    // Same key test as the add form: id or <model>id, compared in lowercase.
                    if (property.Name.ToLowerInvariant() == "id" || property.Name.ToLowerInvariant() == (builderInfo.SelectedModel.ToLowerInvariant() + "id"))
                    {
                        sb.Append("\t\t@Html.HiddenFor(m => m." + property.Name + ")");
                        sb.Append("\r\n");
                    }
                    else
                    {
                        sb.Append("\t\t<div class=\"editor-label\">");
                        sb.Append("\r\n");
                        sb.Append("\t\t\t@Html.LabelFor(m => m." + property.Name + ")");
                        sb.Append("\r\n");
                        sb.Append("\t\t</div>");
                        sb.Append("\r\n");
                        sb.Append("\t\t<div class=\"editor-field\">");
                        sb.Append("\r\n");

                        if (!property.Name.EndsWith("id", StringComparison.OrdinalIgnoreCase))
                        {
                            sb.Append("\t\t\t@Html.EditorFor(m => m." + property.Name + ")");
                        }
                        else
                        {
                            sb.Append("\t\t\t@Html.DropDownList(\"" + property.Name + "\", String.Empty)");
                        }

                        sb.Append("\r\n");
                        sb.Append("\t\t\t@Html.ValidationMessageFor(m => m." + property.Name + ")");
                        sb.Append("\r\n");
                        sb.Append("\t\t</div>");
                        sb.Append("\r\n");
                    }
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Reads the index template and writes Index.cshtml line by line; Peek returns -1 at end of
        /// file, which ends the loop.
        /// </summary>
        private void GenerateIndexViewCode()
        {
            string fileName = this.TargetDirectory + "\\" + "Index.cshtml";

            // copy the template and make the changes in the view
            using (StreamReader sr = new StreamReader(index_source))
            using (StreamWriter sw = new StreamWriter(fileName))
                while (sr.Peek() >= 0)
                {
                    string line = sr.ReadLine();
                    // replacements
                    line = line.Replace(Resources.NamespaceBal, this.builderInfo.BusinessLayerNamespace);
                    // Replacements run in a fixed order on each line; NamespaceBal comes before
                    // Namespace and SelectedModel before SelectedModelSmallCaps, so if a shorter
                    // token sits inside a longer one, the longer one is consumed first.
                    line = line.Replace(Resources.Namespace, this.builderInfo.RootNamespace);
                    line = line.Replace(Resources.SelectedModel, this.builderInfo.SelectedModel);
                    line = line.Replace(Resources.SelectedModelSmallCaps, this.builderInfo.SelectedModel.ToLower());
                    // Entity tokens get the pluralized model name, for example Products for
                    // Product.
                    line = line.Replace(Resources.Entity, pluralizationService.Pluralize(this.builderInfo.SelectedModel));

                    // The header and data fragments are rebuilt for each template line and
                    // inserted only where their tokens occur; they carry their own CRLFs, so one
                    // template line can expand into many output lines.
                    line = line.Replace(Resources.ViewBagHeaderTemplate, GenerateHeaderTemplate());
                    line = line.Replace(Resources.ViewBagDataTemplate, GenerateDataTemplate());
                    line = line.Replace(Resources.ViewBagLayoutTemplate, GenerateLayoutTemplate());

                    // WriteLine ends each processed line, so the output keeps the template's line
                    // structure.
                    sw.WriteLine(line);
                }
        }

        /// <summary>
        /// Same copy-and-replace pass as the index view, using the add template and the add form
        /// fields.
        /// </summary>
        private void GenerateAddViewCode()
        {
            string fileName = this.TargetDirectory + "\\" + "Add.cshtml";

            // copy the template and make the changes in the view
            using (StreamReader sr = new StreamReader(add_source))
            using (StreamWriter sw = new StreamWriter(fileName))
                while (sr.Peek() >= 0)
                {
                    string line = sr.ReadLine();
                    // replacements
                    line = line.Replace(Resources.NamespaceBal, this.builderInfo.BusinessLayerNamespace);
                    line = line.Replace(Resources.Namespace, this.builderInfo.RootNamespace);
                    line = line.Replace(Resources.SelectedModel, this.builderInfo.SelectedModel);
                    line = line.Replace(Resources.SelectedModelSmallCaps, this.builderInfo.SelectedModel.ToLower());
                    line = line.Replace(Resources.Entity, pluralizationService.Pluralize(this.builderInfo.SelectedModel));

                    line = line.Replace(Resources.ViewBagFieldsTemplate, GenerateAddFieldsTemplate());
                    line = line.Replace(Resources.ViewBagLayoutTemplate, GenerateLayoutTemplate());

                    sw.WriteLine(line);
                }
        }

        /// <summary>
        /// Same pass again for the edit template, with fields that keep keys as hidden inputs.
        /// </summary>
        private void GenerateEditViewCode()
        {
            string fileName = this.TargetDirectory + "\\" + "Edit.cshtml";

            // copy the template and make the changes in the view
            using (StreamReader sr = new StreamReader(edit_source))
            using (StreamWriter sw = new StreamWriter(fileName))
                while (sr.Peek() >= 0)
                {
                    string line = sr.ReadLine();
                    // replacements
                    line = line.Replace(Resources.NamespaceBal, this.builderInfo.BusinessLayerNamespace);
                    line = line.Replace(Resources.Namespace, this.builderInfo.RootNamespace);
                    line = line.Replace(Resources.SelectedModel, this.builderInfo.SelectedModel);
                    line = line.Replace(Resources.SelectedModelSmallCaps, this.builderInfo.SelectedModel.ToLower());
                    line = line.Replace(Resources.Entity, pluralizationService.Pluralize(this.builderInfo.SelectedModel));

                    line = line.Replace(Resources.ViewBagFieldsTemplate, GenerateEditFieldsTemplate());
                    line = line.Replace(Resources.ViewBagLayoutTemplate, GenerateLayoutTemplate());

                    sw.WriteLine(line);
                }
        }
    }
}
