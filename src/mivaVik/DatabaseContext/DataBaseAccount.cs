/*
 * Entity Framework context exposing PosBank rows, connected through the configuration entry named
 * DataBaseAccount.
 */
using System.Data.Entity;
using cydaNor.Options;

namespace mivaVik.DatabaseContext
{
    public class DataBaseAccount : DbContext
    {

        /// <summary>
        /// The "name=" form makes Entity Framework require that configuration entry and throw if it
        /// is absent.
        /// </summary>
        public DataBaseAccount() : base("name=DataBaseAccount")
        {
            
        }

        public  virtual DbSet<PosBank> PosBanks { get; set; }




    }


}
