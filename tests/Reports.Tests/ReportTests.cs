/*
 * Checks Report.ReportData on flat rows. Each Region forms a group with its own Subtotal row, and
 * the groups are followed by a GRAND TOTAL. A null Region sorts first and shows as an empty cell.
 */
using Xunit;

namespace Reports.Tests
{
    public class ReportTests
    {
        static readonly string[] Columns = { "Region", "City", "Sales", "Qty" };

        [Fact]
        public void ReportData_GroupsAttributesWithSubtotalsAndGrandTotal()
        {
            var source = Tables.Make(Columns,
                new object[] { "South", "B", 4, 1 },
                new object[] { "North", "B", 2, 1 },
                new object[] { null, "A", 1, 1 },
                new object[] { "North", "B", 3, 2 });

            // North's two B rows merge into one: Sales 2+3=5 and Qty 1+2=3. The grand total is 10
            // and 5.
            var result = new Report(source).ReportData(Columns, new[] { "Sales", "Qty" });

            Assert.Equal(new[]
            {
                "0102;;A;1;1",
                "1;Subtotal- ;;1;1",
                "0;North;B;5;3",
                "1;Subtotal- North;;5;3",
                "0;South;B;4;1",
                "1;Subtotal- South;;4;1",
                "1;GRAND TOTAL;;10;5",
            }, Tables.Rows(result));
        }

        [Fact]
        public void ReportData_CountsANullValueAsZeroAndGivesNoRowsForNoData()
        {
            var source = Tables.Make(Columns,
                new object[] { "North", "B", null, 1 },
                new object[] { "North", "B", 3, 2 });

            // The null Sales counts as zero, so the merged North B row expects 0+3=3 Sales and
            // 1+2=3 Qty.
            var result = new Report(source).ReportData(Columns, new[] { "Sales", "Qty" });

            Assert.Equal(new[]
            {
                "0102;North;B;3;3",
                "1;Subtotal- North;;3;3",
                "1;GRAND TOTAL;;3;3",
            }, Tables.Rows(result));
            // Unlike headers-only pivot input, an empty table gives no rows, not even a GRAND
            // TOTAL.
            Assert.Empty(new Report(Tables.Make(Columns)).ReportData(Columns, new[] { "Sales", "Qty" }).Rows);
        }
    }
}
