using System.Data;
using System.Linq;

namespace Reports.Tests
{
    /// <summary>
    /// Builds the small source tables of the tests and reads result rows back as text.
    /// </summary>
    static class Tables
    {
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
