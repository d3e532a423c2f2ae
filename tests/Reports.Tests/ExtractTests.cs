/*
 * Checks that Extract.ExtractData keeps only the requested columns, sorts rows by Region with the
 * null Region first as an empty cell, and starts each row with 0. It adds no total rows.
 */
using Xunit;

namespace Reports.Tests
{
    public class ExtractTests
    {
        [Fact]
        public void ExtractData_ListsSelectedColumnsSortedByTheFirst()
        {
            var source = Tables.Make(new[] { "Region", "Note", "Sales" },
                new object[] { "South", "x", 4 },
                new object[] { "North", "y", 2 },
                new object[] { null, "z", 1 },
                new object[] { "North", "w", 3 });

            var result = new Extract(source).ExtractData(new[] { "Region", "Sales" }, new[] { "Sales" });

            Assert.Equal(new[]
            {
                "0;;1",
                "0;North;2",
                "0;North;3",
                "0;South;4",
            }, Tables.Rows(result));
        }
    }
}
