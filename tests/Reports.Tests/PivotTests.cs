/*
 * Checks Pivot1.PivotData. The expected output swaps the first two header rows, unlike ChartTable.
 * Data rows are sorted by Region and then City, rows with equal attributes merge with nulls
 * counted as zero, each Region closes with a Subtotal row, and a GRAND TOTAL row ends the result.
 */
using System.Linq;
using Xunit;

namespace Reports.Tests
{
    public class PivotTests
    {
        [Fact]
        public void PivotData_PutsHeaderRowsFirstThenSubtotalsAndGrandTotal()
        {
            // Shaped as prePivot1 hands it on: the dimension rows ("|||"), the measure row
            // ("||||"), then the data rows with one column per Year and measure and the total.
            string[] columns = { "Format", "Region", "City", "0", "1", "Sales" };
            var source = Tables.Make(columns,
                new object[] { "|||", null, null, "Year", null, null },
                new object[] { "|||", "", "", "2020", "2021", "" },
                new object[] { "||||", "Region", "City", "Sales", "Sales", "Total-Sales" },
                new object[] { "9999", "North", "B", null, "2", "2" },
                new object[] { "9999", "South", "B", "4", null, "4" },
                new object[] { "9999", "North", "A", "1", null, "1" },
                new object[] { "9999", "North", "B", "3", null, "3" });

            // The two North B rows, (null, 2, 2) and (3, null, 3), are expected to merge into
            // 3;2;5.
            var result = new Pivot1(source).PivotData(columns, new[] { "0", "1", "Sales" }, new[] { "Year" });

            // Subtotal North adds North A and North B: 1+3=4, 0+2=2 and 1+5=6. GRAND TOTAL adds
            // both Region subtotals: 4+4=8, 2+0=2 and 6+4=10.
            Assert.Equal(new[]
            {
                "|;;;2020;2021;",
                "|;;;Year;;",
                "|;Region;City;Sales;Sales;Total-Sales",
                "0103;North;A;1;0;1",
                "0;North;B;3;2;5",
                "1;Subtotal- North;;4;2;6",
                "0;South;B;4;0;4",
                "1;Subtotal- South;;4;0;4",
                "1;GRAND TOTAL;;8;2;10",
            }, Tables.Rows(result));
        }

        [Fact]
        public void PivotData_ClosesGroupsOfNullAndMeasureLikeAttributesAndTotalsNoData()
        {
            var source = Tables.Make(Tables.PivotColumns, Tables.PivotHeaders.Concat(Tables.PivotRows).ToArray());

            var result = new Pivot1(source).PivotData(Tables.PivotColumns, Tables.PivotValues, new[] { "Year" });

            // The rows below the headers are expected to match ChartTable's exactly, through the
            // shared PivotTotals.
            Assert.Equal(new[]
            {
                "|;;;2020;2021;",
                "|;;;Year;;",
                "|;Region;SalesRep;Sales;Sales;Total-Sales",
            }.Concat(Tables.PivotTotals), Tables.Rows(result));
            var headersOnly = Tables.Make(Tables.PivotColumns, Tables.PivotHeaders);
            // With no data rows, the result still ends in a GRAND TOTAL row of zeros.
            Assert.Equal("1;GRAND TOTAL;;0;0;0", Tables.Rows(new Pivot1(headersOnly).PivotData(Tables.PivotColumns, Tables.PivotValues, new[] { "Year" })).Last());
        }
    }
}
