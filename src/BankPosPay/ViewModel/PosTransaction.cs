/*
 * Settings for one terminal request passed to SepehrPays.SendRequset. Protocol Lan uses IPAddress
 * and IPPort, COM uses PortNumber, and the tests show MsgTypecount choosing the request type.
 */
using cydaNor.Enum;

namespace BankPosPay.ViewModel
{
    public class PosTransaction
    {
        public Protocol Protocol { get; set; }
        public string PortNumber { get; set; }
        public string IPAddress { get; set; }
        public int IPPort { get; set; }
        public string TerminalID { get; set; }
        public int MsgTypecount { get; set; }
        public string Amount { get; set; }
        public string PrintStr { get; set; }
    }
}
