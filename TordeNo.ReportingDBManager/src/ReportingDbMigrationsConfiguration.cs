/*
 * Migration settings used by DbStoreContext's initializer: the schema follows the model
 * automatically, even when a change drops columns and their data.
 */
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Data.Entity.Migrations;

namespace TordeNo.ReportingDBManager
{
    internal sealed class ReportingDbMigrationsConfiguration:DbMigrationsConfiguration<DbStoreContext>
    {
        public ReportingDbMigrationsConfiguration()
        {
            AutomaticMigrationsEnabled = true;
            AutomaticMigrationDataLossAllowed = true;
        }
      
    }
}
