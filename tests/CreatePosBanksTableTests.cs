/*
 * Tests the BankPosPay migrations end to end after SqlServerStandIn.Start. Update must apply
 * exactly the one listed migration. A PosBank row saved through one DataBasePosBank context must
 * then be found by NumberHesab in a fresh one. After migrating back down, the table must be gone,
 * so counting its rows throws.
 */
using System;
using System.Data.Entity.Migrations;
using System.Linq;
using BankPosPay.DatabaseContext;
using BankPosPay.Migrations;
using BankPosPay.Options;
using Xunit;

namespace tests
{
    public class CreatePosBanksTableTests
    {
        [Fact]
        public void UpCreatesTheTableAndDownDropsIt()
        {
            SqlServerStandIn.Start();
            DbMigrator migrator = new DbMigrator(new Configuration());
            migrator.Update();
            Assert.Equal(new[] { "202510160709169_db1" }, migrator.GetDatabaseMigrations());
            using (DataBasePosBank context = new DataBasePosBank())
            {
                context.PosBanks.Add(new PosBank { NumberHesab = true, AcceptorName = "پذیرنده" });
                context.SaveChanges();
            }
            using (DataBasePosBank context = new DataBasePosBank())
            {
                Assert.Equal("پذیرنده", context.PosBanks.Single(b => b.NumberHesab).AcceptorName);
            }
            // Target "0" makes EF6 undo every applied migration, leaving the history empty.
            migrator.Update("0");
            Assert.Empty(migrator.GetDatabaseMigrations());
            using (DataBasePosBank context = new DataBasePosBank())
            {
                Assert.ThrowsAny<Exception>(() => context.PosBanks.Count());
            }
        }
    }
}
