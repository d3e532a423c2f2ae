/*
 * Pairs two strings, Column1 and Column2, with no other behaviour.
 */
namespace Reports
{
    public class ForTrigger
    {
        public string Column1 { get; set; }
        public string Column2 { get; set; }
    }
}
