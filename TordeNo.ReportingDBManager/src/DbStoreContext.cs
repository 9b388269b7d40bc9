/*
 * Entity Framework context over the connection string named ReportingDataBase, exposing the Bar
 * and Trend sets.
 */
using System.Data.Entity;


// ReSharper disable once CheckNamespace
namespace TordeNo.ReportingDBManager
{
    public class DbStoreContext : DbContext
    {
        public DbStoreContext()
            : base("name=ReportingDataBase")
        {
            // Registered per context type, so the first use in the process brings the schema up to
            // the current model.
            Database.SetInitializer(new MigrateDatabaseToLatestVersion<DbStoreContext, ReportingDbMigrationsConfiguration>());
            Configuration.LazyLoadingEnabled = false;
        }
        public DbSet<Bar> Bars { get; set; }
        public DbSet<Trend> Trends { get; set; }
    }
}
