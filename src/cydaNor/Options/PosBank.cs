/*
 * Holds the settings for one card-reader terminal: its display order and active flag, bank and
 * account, the connection protocol, port and IP, its acceptor, terminal and POS identifiers,
 * timeout and bill text.
 */
using System.ComponentModel.DataAnnotations;
using cydaNor.Enum;

namespace cydaNor.Options
{
    public class PosBank
    {
        [Key]
        public int Id { get; set; }
        public int SortBy { get; set; }
        public bool IsActive { get; set; }
        public ComponeyPos ComponeyPos { get; set; }

        [StringLength(550)]
        public string NameBank { get; set; }

        [StringLength(450)]
        public string NumberHesab { get; set; }
        public Protocol Protocol { get; set; }
        /// <summary>
        /// The port and the timeout are kept as strings, not numbers.
        /// </summary>
        public string PortNumber { get; set; }

        [StringLength(350)]
        public string IP { get; set; }
        public string AcceptorId { get; set; }
        public string TerminalId { get; set; }
        public string PosId { get; set; }
        public string Time_Out { get; set; }
        public string TextOnBill { get; set; }
    }

}
