/*
 * Generates five Razor views for the selected model by streaming view templates and inserting
 * markup built by reflection over the model type. BuildView copies template lines but drops lines
 * inside marked regions and lines containing the drop-down token. At certain end markers it writes
 * generated headers, cells or labels. Lines between a region's start and end markers go into one
 * shared buffer, which is rewritten with generated fields if a region is still open when the
 * template ends.
 */
using Pamela.Logic.Helpers;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace Pamela.Logic.Imps
{
    class ViewBuilder: BaseBuilder
    {
        Type type;

        public ViewBuilder(Assembly assembly, BuilderInfo info, string layerName)
            : base(assembly, info, layerName, "views.template")
        {
            // The full name is Root.Shared.Models.Model, for example Shop.Shared.Models.Order.
            type = this.assembly.GetType(
                string.Format("{0}.Shared.Models.{1}",
                builderInfo.RootNamespace, builderInfo.SelectedModel));
        }

        public override void Build()
        {
            List<string> viewCollection = new List<string>
            {
                "Add.cshtml",
                "Details.cshtml",
                "Edit.cshtml",
                "Index.cshtml",
                "Remove.cshtml"
            };

            // Views are built in list order, each into its own output file. The first failure
            // stops the remaining views.
            foreach(string view in viewCollection)
                BuildView(view);
        }

        private void BuildView(string viewFile)
        {
            // The view name becomes a full template path under the templates folder.
            viewFile = SourceDirectory + viewFile;
            // Output goes to App\Views\<model>\. Its file name is the last twelve characters of
            // the template path, which is the length of index.cshtml.
            string viewOutput = builderInfo.SolutionInnerDirectory + "\\" + builderInfo.RootNamespace + ".App\\Views\\" + builderInfo.SelectedModel +
                "\\" + viewFile.Substring(viewFile.Length - "index.cshtml".Length);

            string content = string.Empty;

            bool isFormContent = false;
            bool isAddRowContent = false;
            bool isUpdateRowContent = false;
            // One buffer collects lines from all three region kinds and is never cleared while a
            // file is processed.
            StringBuilder nodeContent = new StringBuilder();
            
            using (StreamReader sr = new StreamReader(viewFile))
            using (StreamWriter sw = new StreamWriter(viewOutput))
            {
                while (sr.Peek() >= 0)
                {
                    string line = sr.ReadLine();

                    // End markers are tested before the buffer append and start markers after it,
                    // so neither marker line is ever captured.
                    if (line.Contains(Properties.Resources.FormContentEnd))
                        isFormContent = false;

                    if (line.Contains(Properties.Resources.AddRowContentEnd))
                        isAddRowContent = false;

                    if (line.Contains(Properties.Resources.UpdateRowContentEnd))
                        isUpdateRowContent = false;

                    if (isFormContent)
                        nodeContent.AppendLine(line);

                    if (isAddRowContent)
                        nodeContent.AppendLine(line);

                    if (isUpdateRowContent)
                        nodeContent.AppendLine(line);

                    if (line.Contains(Properties.Resources.FormContentStart))
                        isFormContent = true;

                    if (line.Contains(Properties.Resources.AddRowContentStart))
                        isAddRowContent = true;

                    if (line.Contains(Properties.Resources.UpdateRowContentStart))
                        isUpdateRowContent = true;

                    // Runs when the template path contains the lowercase text remove.cshtml and
                    // the line holds the form end marker. It writes a form-group of labels: @Model
                    // fields for string properties and @ViewBag fields with .Text for Int32
                    // properties.
                    if (viewFile.Contains("remove.cshtml") && line.Contains(Properties.Resources.FormContentEnd))
                    {
                        string toWrite = @"
        <div class=""form-group"">";

                        foreach (PropertyInfo prop in type.GetProperties())
                        {
                            if (prop.PropertyType.Name.Contains("String"))
                            {
                                toWrite = toWrite + @"
            <div class=""col-md-2 control-label"">
                <label>@Model." + prop.Name + @"</label>
            </div>";
                            }

                            // Int32 primary keys such as Id or OrderId are left out.
                            if (prop.PropertyType.Name.Contains("Int32") && !IsPrimaryKey(prop.Name))
                            {
                                toWrite = toWrite + @"
            <div class=""col-md-2 control-label"">
                <label>@ViewBag." + prop.Name + @".Text</label>
            </div>";
                            }
                        }

                             
                        toWrite = toWrite + @"
        </div>
";
                        // Written before the marker line itself. The final else-if still copies
                        // that line unless it contains the drop-down token.
                        sw.WriteLine(toWrite);

                    }

                    // Before the column-end marker of an index template, one th header is written
                    // for each string property and each non-key Int32 property. The marker line is
                    // normally still copied afterward.
                    if (viewFile.Contains("index.cshtml") && line.Contains(Properties.Resources.TableColumnEnd))
                    {
                        string toWrite = @"";

                        foreach (PropertyInfo prop in type.GetProperties())
                        {
                            if (prop.PropertyType.Name.Contains("String"))
                            {
                                toWrite = toWrite + @"
                        <th>
                            @Html.DisplayNameFor(model => model." + prop.Name + @")
                        </th>";
                            }

                            if (prop.PropertyType.Name.Contains("Int32") && !IsPrimaryKey(prop.Name))
                            {
                                toWrite = toWrite + @"
                        <th>
                            @Html.DisplayNameFor(model => model." + prop.Name + @")
                        </th>";
                            }
                        }

                        sw.WriteLine(toWrite);

                    }

                    // At the content-end marker, one td DisplayFor cell is written for each string
                    // property and each non-key Int32 property. This replaces the marker line, so
                    // the else branch skips it.
                    if (viewFile.Contains("index.cshtml") && line.Contains(Properties.Resources.TableContentEnd))
                    {
                        string toWrite = @"";

                        foreach (PropertyInfo prop in type.GetProperties())
                        {
                            if (prop.PropertyType.Name.Contains("String"))
                            {
                                toWrite = toWrite + @"
                        <td>
                            @Html.DisplayFor(modelItem => item." + prop.Name + @")
                        </td>";
                            }

                            if (prop.PropertyType.Name.Contains("Int32") && !IsPrimaryKey(prop.Name))
                            {
                                toWrite = toWrite + @"
                        <td>
                            @Html.DisplayFor(modelItem => item." + prop.Name + @")
                        </td>";
                            } 
                        }

                        // The else-if that follows pairs with this branch. It copies any other
                        // line only when no region is open and the line lacks the drop-down token.
                        // Start marker lines are dropped because their flag is already set.
                        sw.WriteLine(toWrite);

                    }
                    else if(!isFormContent && !isAddRowContent && !isUpdateRowContent && !line.Contains(Properties.Resources.DropDown))
                        sw.WriteLine(line);

                }

                // Runs only if a form start marker set the flag and no later end marker cleared
                // it, so the region was still open when the template ran out.
                if (isFormContent)
                {
                    StringBuilder sb = new StringBuilder();

                    // rda opens a form-group and a label column. raa closes the label column and
                    // opens the input column. raa2 closes three divs.
                    string rda = "   <div class=\"form-group\">\r\n                <div class=\"col-md-2 control-label\">";
                    string raa = @"
                </div>
                <div class=""col-md-10"">";
                    string raa2 = @"
                </div>
            </div>
        </div>

";

                    foreach (PropertyInfo prop in type.GetProperties())
                    {
                        // A string property gets a LabelFor and an EditorFor with form-control
                        // styling.
                        if (prop.PropertyType.Name.Contains("String"))
                        {
                            sb.AppendLine(rda + @"
                    @Html.LabelFor(model => model." + prop.Name + @", htmlAttributes: new { @class = ""control-label""})" + raa + @"
                    @Html.EditorFor(model => model." + prop.Name + @", new { htmlAttributes = new { @class = ""form-control"" } })
                </div>
            </div>
        </div>
");
                        }
                        // An Int32 foreign key gets only label text: its name minus the last two
                        // characters, so CustomerId shows Customer.
                        if (prop.PropertyType.Name.Contains("Int32") && IsForeignKey(prop.Name))
                        {
                            sb.AppendLine(rda +
                                prop.Name.Substring(0, prop.Name.Length - 2) + @"</label>" + raa2
                            );
                        }
                    }

                    // The generated fields are written in place of the captured region, and the
                    // buffered lines themselves are not written here.
                    sw.Write(sb.ToString());
                }

                // Row regions follow the same open-region rule. A cell referencing @item.<name> is
                // built for each string property and each Int32 foreign-key property.
                if (isAddRowContent || isUpdateRowContent)
                {
                    StringBuilder sb = new StringBuilder();

                    string rda = "<td>";
                    string raa = @"</td";

                    foreach (PropertyInfo prop in type.GetProperties())
                    {
                        if (prop.PropertyType.Name.Contains("String"))
                        {
                            sb.Append(rda + @"@item." + prop.Name + raa);
                        }
                        if (prop.PropertyType.Name.Contains("Int32") && IsForeignKey(prop.Name))
                        {
                            sb.Append(rda + @"@item." + prop.Name + raa
                            );
                        }
                    }

                    // The whole buffer is written with the NodeContentStart token replaced by the
                    // cells, including any form lines captured earlier. If both flags are set, it
                    // is written twice.
                    if(isAddRowContent)
                        sw.Write(nodeContent.ToString().Replace(Properties.Resources.NodeContentStart, sb.ToString()));
                    if(isUpdateRowContent)
                        sw.Write(nodeContent.ToString().Replace(Properties.Resources.NodeContentStart, sb.ToString()));
                }
            }
        }
    }
}
