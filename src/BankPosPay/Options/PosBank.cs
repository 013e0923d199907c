/*
 * Row of the PosBank table mapped by DataBasePosBank. The StringLength limits become column sizes,
 * and EF6 checks them in SaveChanges before sending.
 */
using System.ComponentModel.DataAnnotations;

namespace BankPosPay.Options
{
    public class PosBank
    {
        /// <summary>
        /// An int key is, by EF6 convention, generated by the database, so new rows leave Id unset.
        /// </summary>
        [Key]
        public int Id { get; set; }
        public int ComponeyPosName { get; set; }
        public bool NumberHesab { get; set; }
        public int ProtocolName { get; set; }

        [StringLength(550)]
        public string PortNumber { get; set; }

        [StringLength(450)]
        public string IP { get; set; }
        public int IsActive { get; set; }
        public string App2Format { get; set; }
        public string App4Format { get; set; }

        [StringLength(350)]
        public string AcceptorName { get; set; }
        public string AcceptorId { get; set; }
        public string ConnectorDllPath { get; set; }
        public string TokenIP { get; set; }
        public string PayWithCardNoPin { get; set; }
        /// <summary>
        /// With no StringLength, EF6 maps this to an unbounded nvarchar(max) column.
        /// </summary>
        public string NameBank { get; set; }
    }
}
