/*
 * Holds one attribute's assignment to a report by identifiers, with nullable chart options
 * (subtotal flag, chart type, axis steps) and a pivot property, and has no behavior.
 */
using System.Data.Entity;
namespace Reports
{
    public class AttribAssign
    {
        public int IdAttribute { get; set; } 
        public int IdReport { get; set; } 
        public byte IdAttribution { get; set; }
        public string AttributeName { get; set; }
        
        //Chart
        public bool? ShowSubtotal { get; set; } 
        public string TypeOfChart { get; set; } 

        public short? XaxeNumeric { get; set; } 
        public decimal? XaxeStep { get; set; } 
        public decimal? YaxeStep { get; set; }

		//Pivot
		public string Property {get;set;}
    }
}
