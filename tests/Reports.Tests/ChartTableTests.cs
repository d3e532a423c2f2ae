/*
 * Checks ChartTable.ChartTableData on small tables shaped like pivot output. The header rows come
 * back with their first cell turned to "|". Data rows with the same attribute value merge into one
 * summed row, and a GRAND TOTAL row closes the result, with no subtotal rows in between.
 */
using System.Linq;
using Xunit;

namespace Reports.Tests
{
    public class ChartTableTests
    {
        [Fact]
        public void ChartTableData_KeepsHeaderRowsAndTotalsTheSeries()
        {
            // Shaped as PreChartTable hands it on: header rows, then data rows sorted by the
            // attribute, with one column per Year and measure.
            string[] columns = { "Format", "Month", "0", "1", "Sales" };
            var source = Tables.Make(columns,
                new object[] { "|||", null, "Year", null, null },
                new object[] { "|||", "", "2020", "2021", "" },
                new object[] { "||||", "Month", "Sales", "Sales", "Total-Sales" },
                new object[] { "9999", "01", "5", "7", "12" },
                new object[] { "9999", "02", null, "3", "3" },
                new object[] { "9999", "02", "6", null, "6" });

            // The Month 02 rows hold (null, 3, 3) and (6, null, 6). The expected merged row 6;3;9
            // shows that a null counts as zero.
            var result = new ChartTable(source).ChartTableData(columns, new[] { "0", "1", "Sales" }, new[] { "Year" });

            // GRAND TOTAL adds the Month 01 row to the merged row: 5+6=11, 7+3=10 and 12+9=21.
            Assert.Equal(new[]
            {
                "|;;Year;;",
                "|;;2020;2021;",
                "|;Month;Sales;Sales;Total-Sales",
                "0102;01;5;7;12",
                "0;02;6;3;9",
                "1;GRAND TOTAL;11;10;21",
            }, Tables.Rows(result));
        }

        [Fact]
        public void ChartTableData_ClosesGroupsOfNullAndMeasureLikeAttributesAndTotalsNoData()
        {
            var source = Tables.Make(Tables.PivotColumns, Tables.PivotHeaders.Concat(Tables.PivotRows).ToArray());

            var result = new ChartTable(source).ChartTableData(Tables.PivotColumns, Tables.PivotValues, new[] { "Year" });

            // The data rows come from Tables.PivotTotals, which the matching Pivot1 test shares. A
            // change there must hold for both classes.
            Assert.Equal(new[]
            {
                "|;;;Year;;",
                "|;;;2020;2021;",
                "|;Region;SalesRep;Sales;Sales;Total-Sales",
            }.Concat(Tables.PivotTotals), Tables.Rows(result));
            var headersOnly = Tables.Make(Tables.PivotColumns, Tables.PivotHeaders);
            // Header rows alone still give a GRAND TOTAL row, with zeros in every value column.
            Assert.Equal("1;GRAND TOTAL;;0;0;0", Tables.Rows(new ChartTable(headersOnly).ChartTableData(Tables.PivotColumns, Tables.PivotValues, new[] { "Year" })).Last());
            // A table with no rows at all gives no output rows, not even a total.
            Assert.Empty(new ChartTable(Tables.Make(Tables.PivotColumns)).ChartTableData(Tables.PivotColumns, Tables.PivotValues, new[] { "Year" }).Rows);
        }
    }
}
