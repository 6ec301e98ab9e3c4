using System.Data.Entity;

namespace Shop.Data.Context
{
    // Each scaffolded model adds its set in a partial of its own (DatabaseContext.{Model}.cs).
    public partial class DatabaseContext : DbContext
    {
        public DatabaseContext() : base("DatabaseContext")
        {
        }
    }
}
