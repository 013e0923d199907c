/*
 * EF6 context for PosBank rows, connecting through the configuration entry named DataBasePosBank.
 */
using System.Data.Entity;
using BankPosPay.Options;

namespace BankPosPay.DatabaseContext
{
    public class DataBasePosBank : DbContext
    {
        public DataBasePosBank() : base("name=DataBasePosBank")
        {
        }

        public virtual DbSet<PosBank> PosBanks { get; set; }
    }
}
