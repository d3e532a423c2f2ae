/*
 * Returns true for grid cells whose row code in column 0 is exactly "3". Pivot1 writes a column's
 * ordinal as the code of that column's subtotal rows, so this matches subtotals of the column at
 * ordinal 3.
 */
using System;
using System.Windows.Controls;
using System.Windows.Data;

namespace Reports
{

    public class SubtotalsVisible : IValueConverter
    {

        public Object Convert(object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
        {
            string output = "";

            try
            {

                // A value that is not a DataGridCell, or a DataContext of another type, yields
                // UnsetValue.
                DataGridCell dgc = (DataGridCell)value;
                System.Data.DataRowView row = (System.Data.DataRowView)dgc.DataContext;
                
                if (row.Row.ItemArray[0].ToString() == "3")
                {
                    output = "1";
                }
                else
                    output = "3";

            }
            catch (InvalidCastException)
            {

                return System.Windows.DependencyProperty.UnsetValue;

            }


            switch (output)
            {
                case "1":
                    return true;
                case "3":
                    return false;
                default:
                    return false;

            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)

        {

            throw new NotSupportedException();

        }

    }
}
