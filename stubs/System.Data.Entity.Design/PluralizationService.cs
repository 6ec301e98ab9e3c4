// Stand-in for System.Data.Entity.Design's PluralizationService: that .NET Framework assembly
// is not shipped by Mono and no NuGet package serves its namespace. It holds only the members
// that Pamela.Logic calls and hands the work to EntityFramework 6's EnglishPluralizationService,
// which has the same English rules, whatever culture is asked for.
using System.Globalization;
using System.Data.Entity.Infrastructure.Pluralization;

namespace System.Data.Entity.Design.PluralizationServices
{
    public class PluralizationService
    {
        private readonly IPluralizationService service = new EnglishPluralizationService();

        public static PluralizationService CreateService(CultureInfo culture)
        {
            return new PluralizationService();
        }

        public string Pluralize(string word)
        {
            return service.Pluralize(word);
        }
    }
}
