/*
 * Plain data carrier pairing an integer Id with a double Amount.
 */
namespace BankPosPay.ViewModel
{
    public class GetAmountViewModels
    {
        public int Id { get; set; }
        public double Amount { get; set; }
    }
}
