/*
 * Mirrors part of the PosBanks columns, but every property except Id is a string, including ones
 * the table stores as int or bool.
 */
namespace BankPosPay.ViewModel
{
    public class PosBankViewModel
    {
        public int Id { get; set; }
        public string ComponeyPosName { get; set; }
        public string NameBank { get; set; }
        public string NumberHesab { get; set; }
        public string ProtocolName { get; set; }
        public string PortNumber { get; set; }
        public string IP { get; set; }
        public string IsActive { get; set; }

    }
}
