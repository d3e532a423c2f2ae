using System.Data;
using System.Linq;

namespace Reports.Tests
{
    /// <summary>
    /// Builds the small source tables of the tests and reads result rows back as text.
    /// </summary>
    static class Tables
    {
        // A pivot as prePivot1 and PreChartTable hand it on: attributes Region and SalesRep (it
        // holds the measure name Sales), dimension Year; Region is null in both rows of Ann.
        public static readonly string[] PivotColumns = { "Format", "Region", "SalesRep", "0", "1", "Sales" };
        public static readonly string[] PivotValues = { "0", "1", "Sales" };
        public static readonly object[][] PivotHeaders =
        {
            new object[] { "|||", null, null, "Year", null, null },
            new object[] { "|||", "", "", "2020", "2021", "" },
            new object[] { "||||", "Region", "SalesRep", "Sales", "Sales", "Total-Sales" },
        };
        public static readonly object[][] PivotRows =
        {
            new object[] { "9999", null, "Ann", "1", null, "1" },
            new object[] { "9999", null, "Ann", null, "2", "2" },
            new object[] { "9999", "North", "Bob", "3", null, "3" },
        };
        // What Pivot1 and ChartTable make of PivotRows below the header rows.
        public static readonly string[] PivotTotals =
        {
            "0103;0;Ann;1;2;3",
            "1;Subtotal- 0;;1;2;3",
            "0;North;Bob;3;0;3",
            "1;Subtotal- North;;3;0;3",
            "1;GRAND TOTAL;;4;2;6",
        };

        public static DataTable Make(string[] columns, params object[][] rows)
        {
            var table = new DataTable();
            foreach (var column in columns)
                table.Columns.Add(column);
            foreach (var row in rows)
                table.Rows.Add(row);
            return table;
        }

        public static string[] Rows(DataTable table)
        {
            return table.Rows.Cast<DataRow>().Select(r => string.Join(";", r.ItemArray)).ToArray();
        }
    }
}
