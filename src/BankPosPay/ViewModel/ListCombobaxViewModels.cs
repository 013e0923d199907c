/*
 * Plain pair of an integer Id and a string Name, with no behavior.
 */
namespace BankPosPay.ViewModel
{
    public class ListCombobaxViewModels
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
