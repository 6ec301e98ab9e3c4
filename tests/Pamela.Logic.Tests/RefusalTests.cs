/*
 * Checks that MvcScaffoldingEngine's constructor throws ScaffoldingException with exact messages,
 * without Build ever being called. It does so when an input is missing, or when a project file
 * already registers the chosen model.
 */
using Xunit;

using Pamela.Logic.Exceptions;
using Pamela.Logic.Helpers;
using Pamela.Logic.Scaffolding.Engines;

namespace Pamela.Logic.Tests
{
    public class RefusalTests
    {
        [Fact]
        public void RefusesMissingInput()
        {
            using (var solution = new SampleSolution("Product"))
            {
                var noAssembly = Assert.Throws<ScaffoldingException>(
                    () => new MvcScaffoldingEngine(null, solution.Info));
                Assert.Equal("The shared assembly has not been initialized", noAssembly.Message);

                var noInfo = Assert.Throws<ScaffoldingException>(
                    () => new MvcScaffoldingEngine(solution.Shared, null));
                Assert.Equal("The builder info has not ben initialized", noInfo.Message);

                // This is the same Info object as in the earlier checks; only the model name is
                // blanked, so the third refusal is due to that alone.
                solution.Info.SelectedModel = "";
                var noModel = Assert.Throws<ScaffoldingException>(
                    () => new MvcScaffoldingEngine(solution.Shared, solution.Info));
                Assert.Equal("The builder info attribute SelectedModel has not ben initialized", noModel.Message);
            }
        }

        [Theory]
        [InlineData("Shop.App/Shop.App.csproj", @"<Content Include=""Views\Product\Edit.cshtml"" />")]
        [InlineData("Shop.App/Shop.App.csproj", @"<Compile Include=""Controllers\ProductController.cs"" />")]
        [InlineData("Shop.Business/Shop.Business.csproj", @"<Compile Include=""Services\ProductService.cs"" />")]
        [InlineData("Shop.Data/Shop.Data.csproj", @"<Compile Include=""Context\DatabaseContext.Product.cs"" />")]
        public void RefusesModelThatAProjectFileRegisters(string projectFile, string line)
        {
            using (var solution = new SampleSolution("Product"))
            {
                // Inserts one registration line just before the closing </Project> tag. Each data
                // row tries one project and one kind of entry (Content or Compile), and any single
                // one must be enough for a refusal.
                solution.Write(projectFile, solution.Read(projectFile).Replace("</Project>", line + "\n</Project>"));

                var refusal = Assert.Throws<ScaffoldingException>(
                    () => new MvcScaffoldingEngine(solution.Shared, solution.Info));
                Assert.Equal("One or more project files already contain information about the selected model", refusal.Message);
            }
        }
    }
}
