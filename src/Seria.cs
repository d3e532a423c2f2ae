/*
 * Pairs a text label with a number; both are set once in the constructor and can be read only
 * through getAtribut and getValue.
 */
namespace Reports
{
    public class Seria
    {
        private string Atribut { get; set; }
        private double Value { get; set; }

        public Seria(string AtributX, double ValueX)
        {
            Atribut = AtributX;
            Value = ValueX;
        }

        public double getValue()
        {
            return Value;
        }

        public string getAtribut()
        {
            return Atribut;
        }

    }

   
}
