/*
 * EF6 migration settings for DataBasePosBank. With automatic migrations off, only explicit
 * migration classes change the schema.
 */
namespace BankPosPay.Migrations
{
    using System.Data.Entity.Migrations;

    public sealed class Configuration : DbMigrationsConfiguration<BankPosPay.DatabaseContext.DataBasePosBank>
    {
        public Configuration()
        {
            AutomaticMigrationsEnabled = false;
        }
    }
}
