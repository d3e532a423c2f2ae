/*
 * Both converters read the row code that Pivot1 writes into column 0 and return a bool for
 * DataGrid style triggers. The bool says whether a column lies past a marked index.
 * NumberConverter is given one DataGridCell at a time. ColumnIndexConverter is given a column
 * header and scans the whole grid, which it reaches through the column's non-public DataGridOwner.
 * Each instance keeps its last row code and offset in fields between calls, so results depend on
 * the order in which cells or headers are converted.
 */
using System;
using System.Data;
using System.Reflection;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

namespace Reports
{
    public class NumberConverter: IValueConverter
    {
        /// <summary>
        /// Kept across Convert calls: dO is the column index threshold, dDiff is a one-column shift
        /// applied after a header row, and prev is the row code seen on the previous call.
        /// </summary>
        bool czy = false;
        string dOpre = "";
        int dO = 0;
        int dDiff = 0;
        string curr = "start";
        string prev = "start";

        public Object Convert(object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)

        {
            //pobranie odpowiednich ID Naglowka z pierwszej kolumny i stworzenie podzialow wzgledem nich
            DataGridCell dgc = (DataGridCell)value;

            DataRowView row = (DataRowView)dgc.DataContext;

            // Column 0 holds the row code, and the cast requires it to be a string.
            curr = (string)row.Row.ItemArray[0];
            if (curr != "|")
            {
                if (curr.Length > 3) {
                    // Only codes such as "0103" set the threshold, from the digits after "010":
                    // "0103" gives 3, or 2 when the previous call saw a header row "|". Codes of
                    // three characters or fewer leave dO at its last value.
                    if (curr.Substring(0, 3) == "010")
                    {
                        // A new code clears the shift, but a repeat of the same code keeps the
                        // shift chosen when that code was first seen.
                        if (prev != curr)
                        {
                            dDiff = 0;
                        }

                        if (prev == "|")
                        {
                            dDiff = 1;
                        }
                        dOpre = curr;
                        dO = int.Parse(dOpre.Substring(3)) - dDiff;
                      
                    }
                    else
                    {
                        // Any other code longer than three characters clears the shift but keeps
                        // dO.
                        dDiff = 0;
                    }
                }
            }

            //wlaczenie odpowiednich podzialow wzgledem nim
            if (dgc.Column.DisplayIndex > dO && ((string)row.Row.ItemArray[0]) != "|")
            {
                // With dO = 3, cells at DisplayIndex 4 and beyond return true, while header rows
                // ("|") always return false.
                czy = true;
            }
            else {
                czy = false;
            }

            // prev is updated only after the decision, so the next call compares against this row.
            prev = curr;
            return czy;

        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)

        {

            throw new NotSupportedException();
            
        }
    }


    public class ColumnIndexConverter : IValueConverter
    {
        bool czy = false;
        string dOpre = "";
        int dO = 0;
        int dDiff = 0;
        string curr = "start";
        string prev = "start";

        public Object Convert(object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)

        {
            // The shift restarts at zero for each header, but dO and prev carry over from earlier
            // headers.
            dDiff = 0;
            //poprawa indexu tak aby subtotal w pierwszej kolumnie zaczynał od tekstu dalszego niz w tej kolumnie
            DataGridColumnHeader dgch = (DataGridColumnHeader)value;

            if (dgch.Column != null)
            {
                DataGridColumn column = dgch.Column;

                // DataGridOwner is not public on DataGridColumn, so reflection reaches the grid
                // that owns the column.
                PropertyInfo dataGridProperty = column.GetType().GetProperty("DataGridOwner",
                                                     BindingFlags.Instance | BindingFlags.NonPublic);

                DataGrid dataGrid = dataGridProperty.GetValue(column, null) as DataGrid;


                // Each item must be a DataRowView. A header row "|" sets the shift to 1, and any
                // other code longer than three characters resets it to 0.
                foreach (System.Data.DataRowView rows in dataGrid.Items)
                {
                    curr = (string)rows.Row.ItemArray[0];
                    if (curr != "|")
                    {
                        if (curr.Length > 3)
                        {
                            if (curr.Substring(0, 3) == "010")
                            {
                                // prev does not change inside the loop, so this test and the break
                                // use the code kept from the previous header conversion. On the
                                // first call prev is "start", so the scan runs to the end and dO
                                // comes from the last "010" row. Later calls stop at the first
                                // such row.
                                if (prev == "|")
                                {
                                    dDiff = 1;
                                }
                                dOpre = curr;
                                dO = int.Parse(dOpre.Substring(3)) - dDiff;
                                if (prev != "start") { break; }
                            }
                            else
                            {
                                dDiff = 0;
                            }
                        }
                    }
                    else
                    {
                        dDiff = 1;
                    }

                }

                // Example: the code "0103" with no preceding header row gives dO = 3, so headers
                // at DisplayIndex 4 or more return true.
                if (column.DisplayIndex > dO)
                {
                    czy = true;
                }
                else
                {
                    czy = false;
                }

                prev = curr;
                return czy;
            }
            else
            {
                // A header without a column returns false and leaves the fields unchanged.
                czy = false;
                return czy;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)

        {

            throw new NotSupportedException();

        }
    }
}
