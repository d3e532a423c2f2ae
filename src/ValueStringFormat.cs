/*
 * Links a report id and a column name to a value format string.
 */
namespace Reports
{
    class ValueStringFormat
    {

        public int IDReport { get; set; }
        public string ColumnName { get; set; }
        public string ValueFormat { get; set; }

    }
}
