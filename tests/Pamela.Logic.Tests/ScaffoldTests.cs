/*
 * Scaffolding tests run against copies of the sample solution. ScaffoldTests share one Product
 * scaffold through a class fixture. They check each layer's generated code and csproj
 * registrations, and that no template marker text survives. ScaffoldBranchTests each build their
 * own copy to cover a hand-written validation file, one-letter properties, a model name beginning
 * with Validation, a Turkish culture and a failing builder.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

using Pamela.Logic.Exceptions;
using Pamela.Logic.Scaffolding.Engines;

namespace Pamela.Logic.Tests
{
    /// <summary>
    /// xUnit makes one instance for all of ScaffoldTests and disposes of it after them, so Build
    /// runs once and those tests must only read its output.
    /// </summary>
    public class ScaffoldedProduct : SampleSolution
    {
        public ScaffoldedProduct() : base("Product")
        {
            new MvcScaffoldingEngine(Shared, Info).Build();
        }

        public int Count(string path, string line)
        {
            // Regex.Escape turns the line into a literal pattern, so backslashes and dots in
            // csproj paths such as Controllers\ProductController.cs match as themselves. The
            // result counts non-overlapping occurrences.
            return Regex.Matches(Read(path), Regex.Escape(line)).Count;
        }
    }

    public class ScaffoldTests : IClassFixture<ScaffoldedProduct>
    {
        private readonly ScaffoldedProduct solution;

        public ScaffoldTests(ScaffoldedProduct solution)
        {
            this.solution = solution;
        }

        [Fact]
        public void AppLayer()
        {
            string controller = solution.Read("Shop.App/Controllers/ProductController.cs");
            // CategoryId points at Category, so the controller fills a drop-down from
            // categoryService, once without a selected value and once with model.CategoryId
            // selected.
            Assert.Contains(@"ViewBag.categoryId = new SelectList(categoryService.List(), ""CategoryId"", ""CategoryName"");", controller);
            Assert.Contains(@"ViewBag.categoryId = new SelectList(categoryService.List(), ""CategoryId"", ""CategoryName"", model.CategoryId);", controller);

            string index = solution.Read("Shop.App/Views/Product/Index.cshtml");
            Assert.Contains("@Html.DisplayNameFor(m => m.Name)", index);
            Assert.Contains("@Html.DisplayFor(m => item.Stock)", index);
            // The navigation property is shown through CategoryName, while the key column
            // ProductId is left out.
            Assert.Contains("@Html.DisplayFor(m => item.Category.CategoryName)", index);
            Assert.DoesNotContain("m => m.ProductId", index);

            foreach (string view in new[] { "Add", "Edit" })
            {
                string text = solution.Read("Shop.App/Views/Product/" + view + ".cshtml");
                Assert.Contains("@Html.EditorFor(m => m.Name)", text);
                Assert.Contains("@Html.EditorFor(m => m.Stock)", text);
                Assert.Contains(@"@Html.DropDownList(""CategoryId"", String.Empty)", text);
                // The hidden key field must appear in Edit and must not appear in Add.
                Assert.Equal(view == "Edit", text.Contains("@Html.HiddenFor(m => m.ProductId)"));
            }

            // Requiring exactly one match catches both a missing registration and a duplicate;
            // Delete.cshtml must not be registered at all.
            Assert.Equal(1, solution.Count("Shop.App/Shop.App.csproj", @"<Compile Include=""Controllers\ProductController.cs"" />"));
            foreach (string view in new[] { "Index", "Add", "Edit" })
                Assert.Equal(1, solution.Count("Shop.App/Shop.App.csproj", @"<Content Include=""Views\Product\" + view + @".cshtml"" />"));
            Assert.Equal(0, solution.Count("Shop.App/Shop.App.csproj", @"Views\Product\Delete.cshtml"));
        }

        [Fact]
        public void BusinessLayer()
        {
            string service = solution.Read("Shop.Business/Services/ProductService.cs");
            Assert.Contains(@"rules.Add(""Name"", ""Name field is required"");", service);
            Assert.Contains(@"rules.Add(""Stock"", ""Stock field is required"");", service);
            Assert.Contains(@"rules.Add(""CategoryId"", ""CategoryId field is required"");", service);
            // The key gets no validation rule; in fact it is not mentioned anywhere in the
            // service.
            Assert.DoesNotContain("ProductId", service);
            Assert.Contains("interface IProductService", solution.Read("Shop.Business/Interfaces/IProductService.cs"));
            Assert.Contains("class ProductValidator", solution.Read("Shop.Business/Validations/ProductValidation.cs"));

            foreach (string file in new[] { @"Interfaces\IProductService.cs", @"Services\ProductService.cs", @"Validations\ProductValidation.cs" })
                Assert.Equal(1, solution.Count("Shop.Business/Shop.Business.csproj", @"<Compile Include=""" + file + @""" />"));
        }

        [Fact]
        public void DataLayer()
        {
            Assert.Contains("public DbSet<Product> Products { get; set; }", solution.Read("Shop.Data/Context/DatabaseContext.Product.cs"));
            Assert.Contains("class ProductRepository", solution.Read("Shop.Data/Repositories/ProductRepository.cs"));
            Assert.Equal(1, solution.Count("Shop.Data/Shop.Data.csproj", @"<Compile Include=""Context\DatabaseContext.Product.cs"" />"));
            Assert.Equal(1, solution.Count("Shop.Data/Shop.Data.csproj", @"<Compile Include=""Repositories\ProductRepository.cs"" />"));
        }

        [Fact]
        public void NoMarkerIsLeft()
        {
            // Nine files have Product in their path outside Shop.Shared: the controller and three
            // views, the service with its interface and validation, the context partial and the
            // repository.
            var written = Directory.GetFiles(solution.Info.SolutionInnerDirectory, "*", SearchOption.AllDirectories)
                .Where(file => file.Contains("Product") && !file.Contains("Shop.Shared"));
            Assert.Equal(9, written.Count());

            foreach (string file in written)
            {
                string text = File.ReadAllText(file);
                // Any of these strings left in a written file counts as a placeholder that was not
                // replaced.
                Assert.DoesNotContain("$", text);
                Assert.DoesNotContain("Namespace;", text);
                Assert.DoesNotContain("{0}", text);
                Assert.DoesNotContain(" generation", text);
            }
        }
    }

    public class ScaffoldBranchTests
    {
        [Fact]
        public void KeepsAValidationThatIsThere()
        {
            using (var solution = new SampleSolution("Product"))
            {
                // A validation file that is already present must survive Build unchanged.
                solution.Write("Shop.Business/Validations/ProductValidation.cs", "// written by hand");

                new MvcScaffoldingEngine(solution.Shared, solution.Info).Build();

                Assert.Equal("// written by hand", solution.Read("Shop.Business/Validations/ProductValidation.cs"));
            }
        }

        [Fact]
        public void ScaffoldsOneLetterProperties()
        {
            // Store's one-letter properties must come out in all three views; only X is checked.
            using (var solution = new SampleSolution("Store"))
            {
                new MvcScaffoldingEngine(solution.Shared, solution.Info).Build();

                Assert.Contains("@Html.DisplayFor(m => item.X)", solution.Read("Shop.App/Views/Store/Index.cshtml"));
                Assert.Contains("@Html.EditorFor(m => m.X)", solution.Read("Shop.App/Views/Store/Add.cshtml"));
                Assert.Contains("@Html.EditorFor(m => m.X)", solution.Read("Shop.App/Views/Store/Edit.cshtml"));
            }
        }

        [Fact]
        public void ScaffoldsAModelNamedValidationSomething()
        {
            // The model name itself begins with Validation; the class names and the Name rule must
            // still come out whole.
            using (var solution = new SampleSolution("ValidationRule"))
            {
                new MvcScaffoldingEngine(solution.Shared, solution.Info).Build();

                string service = solution.Read("Shop.Business/Services/ValidationRuleService.cs");
                Assert.Contains("public class ValidationRuleService : IValidationRuleService", service);
                Assert.Contains(@"rules.Add(""Name"", ""Name field is required"");", service);
                Assert.Contains("public class ValidationRuleValidator", solution.Read("Shop.Business/Validations/ValidationRuleValidation.cs"));
            }
        }

        [Fact]
        public void FindsTheKeysInATurkishCulture()
        {
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("tr-TR");
            try
            {
                using (var solution = new SampleSolution("Product"))
                {
                    new MvcScaffoldingEngine(solution.Shared, solution.Info).Build();

                    Assert.DoesNotContain("ProductId", solution.Read("Shop.Business/Services/ProductService.cs"));
                    Assert.Contains("@Html.HiddenFor(m => m.ProductId)", solution.Read("Shop.App/Views/Product/Edit.cshtml"));
                    Assert.Contains("@Html.DisplayFor(m => item.Category.CategoryName)", solution.Read("Shop.App/Views/Product/Index.cshtml"));
                }
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void FailingBuilderLeavesProjectFilesAsTheyWere()
        {
            using (var solution = new SampleSolution("Product"))
            {
                string[] projectFiles = { "Shop.App/Shop.App.csproj", "Shop.Business/Shop.Business.csproj", "Shop.Data/Shop.Data.csproj" };
                string[] before = projectFiles.Select(solution.Read).ToArray();
                // Without Shop.Data/Repositories the repository file cannot be created, so writing
                // it fails.
                Directory.Delete(Path.Combine(solution.Info.SolutionInnerDirectory, "Shop.Data", "Repositories"), true);

                var failure = Assert.Throws<ScaffoldingException>(
                    () => new MvcScaffoldingEngine(solution.Shared, solution.Info).Build());

                // The failure must name that file and leave all three project files exactly as
                // they read before.
                Assert.Contains("ProductRepository.cs", failure.Message);
                Assert.Equal(before, projectFiles.Select(solution.Read).ToArray());
            }
        }
    }
}
