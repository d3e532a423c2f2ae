using System.Windows.Controls;

namespace Reports
{
    /// <summary>
    /// Pairs of a column name (Column1) and its last value (Column2), used by
    /// ValueToBrushConverter.
    /// </summary>
    public class Foo
    {
        public string Column1 { get; set; }
        public string Column2 { get; set; }
    }

    /// <summary>
    /// Per-group state: the column name, the current group value, and running sums in DataField
    /// order.
    /// </summary>
    public class Foo1
    {
        public string Column1 { get; set; }
        public string Column2 { get; set; }
        public double[] Column3 { get; set; }
    }

    /// <summary>
    /// The grand total sum for one data field.
    /// </summary>
    public class Foo2
    {
        public string Column1 { get; set; }
        public double Column2 { get; set; }
    }
}
