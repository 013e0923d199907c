/*
 * Tests DataBaseAccount's PosBanks set after SqlServerStandIn.Start. xUnit builds a new instance
 * per test, so the constructor empties the table before each one. Each step uses its own context,
 * so data must survive a round trip.
 */
using System.Data.Entity.Validation;
using System.Linq;
using cydaNor.Enum;
using cydaNor.Options;
using mivaVik.DatabaseContext;
using Xunit;

namespace tests
{
    public class DataBaseAccountTests
    {
        public DataBaseAccountTests()
        {
            SqlServerStandIn.Start();
            using (DataBaseAccount context = new DataBaseAccount())
            {
                context.PosBanks.RemoveRange(context.PosBanks);
                context.SaveChanges();
            }
        }

        [Fact]
        public void TerminalsAreAddedChangedAndRemoved()
        {
            using (DataBaseAccount context = new DataBaseAccount())
            {
                context.PosBanks.Add(new PosBank { ComponeyPos = ComponeyPos.Saman, Protocol = Protocol.Lan, IP = "127.0.0.1", PortNumber = "8888", IsActive = true, SortBy = 1, NameBank = "بانک سامان" });
                context.PosBanks.Add(new PosBank { ComponeyPos = ComponeyPos.sepehrpay, Protocol = Protocol.COM, PortNumber = "COM3", SortBy = 2 });
                context.SaveChanges();
            }
            using (DataBaseAccount context = new DataBaseAccount())
            {
                PosBank[] banks = context.PosBanks.OrderBy(b => b.SortBy).ToArray();
                Assert.Equal(new[] { ComponeyPos.Saman, ComponeyPos.sepehrpay }, banks.Select(b => b.ComponeyPos));
                // Single throws unless exactly one row has IsActive set; the second terminal
                // leaves it at the bool default, false.
                PosBank active = context.PosBanks.Single(b => b.IsActive);
                Assert.Equal("بانک سامان", active.NameBank);
                Assert.Equal(Protocol.Lan, active.Protocol);
                active.NameBank = "سامان";
                // banks[1] is the second terminal in SortBy order and is tracked by this same
                // context, so its deletion and the rename go out in one SaveChanges.
                context.PosBanks.Remove(banks[1]);
                context.SaveChanges();
            }
            using (DataBaseAccount context = new DataBaseAccount())
            {
                Assert.Equal("سامان", context.PosBanks.Single().NameBank);
            }
        }

        [Fact]
        public void TooLongNameBankIsRefused()
        {
            using (DataBaseAccount context = new DataBaseAccount())
            {
                context.PosBanks.Add(new PosBank { NameBank = new string('x', 600) });
                // EF6 validates entities inside SaveChanges and throws before any SQL is sent, so
                // the next context finds the table still empty.
                Assert.Throws<DbEntityValidationException>(() => context.SaveChanges());
            }
            using (DataBaseAccount context = new DataBaseAccount())
            {
                Assert.Empty(context.PosBanks);
            }
        }
    }
}
