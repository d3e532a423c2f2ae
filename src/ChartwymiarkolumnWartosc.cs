/*
 * Holds one dimension entry of a pivot column, giving its header, measure column, dimension column
 * and that dimension's value.
 */
namespace Reports
{
    public class ChartwymiarkolumnWartosc
    {
        public string naglowekPivota { get; set; }
        public string KolumnaMiara { get; set; }
        public string KolumnaWymiar { get; set; }
        public string WartoscWymiar { get; set; }
        public int KolumnaWymiarIndex { get; set; }
    }
}
