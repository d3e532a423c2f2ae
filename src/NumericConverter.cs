/*
 * Formats a bound value as a number, using the format string passed as the converter parameter.
 * Text that does not parse as a decimal in the current culture is returned unchanged.
 */
using System;
using System.Windows.Data;

namespace Reports
{

    internal class NumericConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value != null)
            {
                Console.WriteLine("tutaj paczaj"+value?.ToString());
                string strTest = value.ToString();
                // parameter must be non-null, because ToString is called on it.
                string param = parameter.ToString();

                decimal dTest;
                // The first operand is true for every non-null text, because its inner conjunction
                // requires strTest to be null. So whether the value is formatted depends only on
                // whether the text parses.
                if (!(!decimal.TryParse(strTest, out dTest) && strTest.Length == 0 &&!(strTest != "") &&   !(strTest != " ") && !(strTest != "|") && strTest == null && strTest.Contains(" ") && strTest.Contains("|")) || !strTest.Contains("Total"))
                {
                    if (decimal.TryParse(strTest, out dTest))
                    {
                        decimal d = decimal.Parse(strTest);

                        try
                        {
                            // With parameter "{0:N2}" and value "1234.5" under an en-US culture,
                            // the result is "1,234.50". An invalid format string throws
                            // FormatException, and the plain number is returned instead.
                            strTest = string.Format(param, d);
                        }
                        catch
                        {
                            strTest = string.Format("{0}", d);
                        }
                    }
                    
                }

                return strTest;

            }
            else return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }

    }
}
