/*
 * Builds a grouped display table from a source table. The rows are sorted by the grouping columns
 * and walked once. One aggregated row is emitted per innermost group, and a "Subtotal- " row
 * whenever an outer group changes. Rows marked "|||" or "||||" are copied through as header rows,
 * and the table ends with a GRAND TOTAL row. The first column carries a row code: "|" for headers,
 * "0" for aggregated rows, the column ordinal for subtotals, and one "010"+n marker. The
 * converters below read that code from each DataGridCell's row, and several keep state between
 * calls, so their output follows the order in which cells are converted.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Data;

namespace Reports
{
    public class Pivot1
    {
        DataTable _SourceTable = new DataTable();
        IEnumerable<DataRow> _Source = new List<DataRow>();

        public Pivot1(DataTable SourceTable)
        {
            _SourceTable = SourceTable;
            _Source = _SourceTable.Rows.Cast<DataRow>();
        }

        //metoda przetwarzająca surowy zestaw danych na odpowiednie wartości wyświetlania w datagrid
        public DataTable PivotData(string[] ColumnFields, string[] DataField, string[] ColumnDimentions)
        {
            //list of classes for comparison
            List<ForSum> listForSum = new List<ForSum>();

            // checker names the innermost grouping column, taken from the first listForSum entry
            // at the first group break. Rows for that level show the plain value, while other
            // levels get "Subtotal- ".
            string checker = null;

            List<ForGrandTotals> listForGrandTotals = new List<ForGrandTotals>();

            DataTable final = new DataTable();
            // Works on a copy made through DefaultView, so any filter or sort set on the view
            // decides which rows enter the pivot.
            DataTable data = _SourceTable.DefaultView.ToTable();
            var all = data.AsEnumerable().ToList();

            //sortowanie kolumn, aby pokazywać prawidlowy subtotal dla kolejnej kolumny
            var colOrder = new int[ColumnFields.Count()];
            int i =0;
            foreach (string columnSingle in ColumnFields)
            {
                // Source-table ordinal of each field, used as the sort key.
                colOrder[i] = _SourceTable.Columns.IndexOf(ColumnFields.ElementAt(i));
                i++;
            }
            // OrderBy is stable, so sorting from the last field to the first orders rows by the
            // first field, then the second, and so on. Values are compared as strings, so "10"
            // sorts before "9".
            for (int column = colOrder.Count() - 1; column >= 0; column--)
            {
                all = all.OrderBy(x => x[colOrder[column]].ToString()).ToList();
            }

            //wyswietlanie kolumn i sortowanie
            foreach (string columnSingle in ColumnFields)
            {
                // final gets exactly the ColumnFields as string columns. "Format" and every
                // DataField name must be among them, because both are written by name below.
                // Format is expected at position 0, where the marker is written and where the
                // converters read the code.
                final.Columns.Add(columnSingle);
            }
            int end = 0;
            // end counts processed rows so that the last one triggers the final flush.
            foreach (DataRow row in all)
            {
                // subtotalTmp belongs to final but is added only for header rows. For data rows it
                // is a scratch copy of the current values.
                DataRow subtotalTmp = final.NewRow();
                end = end + 1;

                // Rows whose first column is "|||" or "||||" are header rows and are copied
                // through. All other rows are aggregated.
                if (row[0].ToString() != "|||" && row[0].ToString() != "||||")
                {
                    subtotalTmp["Format"] = "9999";

                    // Columns are visited from last to first, so the innermost grouping column is
                    // handled before the outer ones. The outer entries in listForSum therefore
                    // still hold the previous row's values when an inner break is checked.
                    foreach (string header in ColumnFields.Reverse())
                    {
                        string colVal = "0";
                        _SourceTable.Columns.IndexOf(header);
                        if (row.Field<object>(_SourceTable.Columns.IndexOf(header)) != null)
                        {
                            colVal = row.Field<object>(_SourceTable.Columns.IndexOf(header)).ToString();
                        }
                        subtotalTmp[header] = colVal;

                        //lista typu klasa do porownania nazwy naglowka kolumny z lista DataField
                        if (Array.Exists(DataField, element => element == header))
                        {
                            //wyswietlanie wartości w poszczególnych komórkach datagrid'a
                            if (listForGrandTotals.Exists(forGrandTotals => forGrandTotals.Column1 == header.ToString()))
                            {
                                // listForGrandTotals keeps one running sum per data field
                                // over all non-header rows, and this is what fills the GRAND TOTAL
                                // row.
                                listForGrandTotals.First(forGrandTotals => forGrandTotals.Column1 == header).Column2 = listForGrandTotals.First(forGrandTotals => forGrandTotals.Column1 == header).Column2 + (Convert.ToDouble(subtotalTmp[header]));
                            }
                            else
                            {
                                listForGrandTotals.Add(new ForGrandTotals { Column1 = header, Column2 = Convert.ToDouble(subtotalTmp[header]) });
                            }
                        }

                        //w tym miejscu program umieszcza dane do odpowiednich pol, nadrzednych, ponizszych oraz umieszcza subtotal przed zmienna srednia row en listy typu class
                        if (header.ToString() != "Format" && (!Array.Exists(DataField, element => element == header)))
                        {
                            // listForSum keeps one entry per grouping column with its last
                            // seen value (Column2) and the running sums of the data fields for
                            // that group (Column3).
                            if (listForSum.Exists(forSum => forSum.Column1 == header.ToString()))
                            {
                                bool same = false;
                                // A group continues only if this level's value matches the stored
                                // one and every outer level matches as well.
                                if (listForSum.First(forSum => forSum.Column1 == header.ToString()).Column2 == subtotalTmp[header].ToString())
                                {
                                    same = true;

                                    string backwards = "";
                                    string now = "";
                                    bool startCheck = false;
                                    // startCheck turns on once header has been passed. After that,
                                    // only the columns later in reverse order, the outer levels to
                                    // the left, are compared with their stored values.
                                    foreach (string cd in ColumnFields.Reverse())
                                    {
                                        backwards = now;
                                        now = cd;
                                        if (backwards == header)
                                            startCheck = true;
                                        if (listForSum.Exists(forSum => forSum.Column1 == now.ToString()))
                                        {
                                            // A null outer value compares as "0", the same
                                            // substitute used when values are stored.
                                            if (startCheck && listForSum.First(forSum => forSum.Column1 == now.ToString()).Column2 != (row.Field<object>(_SourceTable.Columns.IndexOf(now)) ?? "0").ToString())
                                            {
                                                same = false;
                                            }
                                        }
                                    }
                                }

                                // Same group: this row's data fields are added to the running sums
                                // for this level.
                                if (same)
                                {
                                    int j = 0;
                                    foreach (string datafield in DataField)
                                    {
                                        listForSum.First(forSum => forSum.Column1 == header).Column3[j] = listForSum.First(forSum => forSum.Column1 == header).Column3[j] + Convert.ToDouble(subtotalTmp[DataField[j]]);
                                        j++;
                                    }
                                }
                            else
                            {
                                    // Group break: Rows.Add(1) appends a row whose first column is
                                    // 1, and the finished group is written into it.
                                    final.Rows.Add(1);
                                    DataRow finalRow = final.Rows[final.Rows.Count - 1];

                                    if (checker == null)
                                    { checker = listForSum.First().Column1.ToString(); }

                                    // Example with ColumnFields {Format, Region, City, Amount} and
                                    // DataField {Amount}: City is innermost. A City break writes
                                    // the City value with Format "0", while a Region break writes
                                    // "Subtotal- A" with Format 1, the ordinal of Region.
                                    if (header.ToString() == checker)
                                    {
                                        finalRow[header] = listForSum.First(forSum => forSum.Column1 == header.ToString()).Column2;
                                        finalRow["Format"] = "0";
                                    }
                                    else
                                    {
                                        finalRow[header] = "Subtotal- " + listForSum.First(forSum => forSum.Column1 == header.ToString()).Column2;
                                        finalRow["Format"] = subtotalTmp.Table.Columns[header].Ordinal;
                                    }

                                    //wyswietlanie wartości w poszczególnych komórkach datagrid'a
                                    int j = 0;
                                    foreach (string datafield in DataField)
                                    {
                                        // The finished sums go to the output, then the level
                                        // restarts from the current row's values, so each row is
                                        // counted once.
                                        finalRow[datafield] = listForSum.First(forSum => forSum.Column1 == header).Column3[j];
                                        listForSum.First(forSum => forSum.Column1 == header).Column3[j] = Convert.ToDouble(subtotalTmp[DataField[j]]);
                                        j++;
                                    }


                                    // Outer grouping columns are copied from listForSum, which
                                    // still holds the group that just ended, so the row is
                                    // labelled with its parent values.
                                    foreach (string test in ColumnFields.Reverse())
                                    {
                                        if (test != "Format" && test != header.ToString() && ColumnFields.Reverse().ToList().IndexOf(test) > ColumnFields.Reverse().ToList().IndexOf(header))
                                        {
                                            finalRow[test] = listForSum.First(forSum => forSum.Column1 == test.ToString()).Column2;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                //metoda na przechowywanie danych do porownania, przechowywuje je w liscie typu class, ktory przy kazdej iteracji w dol drzewa naglowkow jest wyzerowany
                                double[] sums = new Double[DataField.Count()];
                                // First sighting of a level: its sums start from this row's data
                                // fields.
                                int counter = 0;
                                foreach (string df in DataField)
                                {
                                    sums[counter] = Convert.ToDouble(subtotalTmp[DataField[counter]]);
                                    counter++;
                                }
                                listForSum.Add(new ForSum { Column1 = header, Column2 = subtotalTmp[header].ToString(), Column3 = sums });
                            }
                            // The stored value is updated after the comparison, so the next row is
                            // compared against this one.
                            listForSum.First(forSum => forSum.Column1 == header).Column2 = subtotalTmp[header].ToString();
                        }
                    }
                }
                else 
                {
                    // Header rows copy every column as text, turning null into an empty string,
                    // and are marked with Format "|".
                    foreach (string column in ColumnFields.Reverse())
                    { 
                        string value = "";
                        if (row.Field<object>(_SourceTable.Columns.IndexOf(column)) != null)
                        {
                            value = row.Field<object>(_SourceTable.Columns.IndexOf(column)).ToString();
                            Console.WriteLine("Aż tutaj:naglowek__________________________________"+ column.ToString());
                            Console.WriteLine("Aż tutaj:wartosc" + value.ToString());
                        }
                        subtotalTmp[column] = value;
                    }
                    subtotalTmp["Format"] = "|";
                }

                // Only header rows are added here. Data rows reach final only through the
                // group-break and flush rows.
                if (subtotalTmp[0] == "|")
                {
                    final.Rows.Add(subtotalTmp);
                }

                // After the last row, any groups still open are flushed from innermost to
                // outermost, followed by the grand total. This also runs when the last row is a
                // header row.
                if(end == all.Count())
                {
                    // In the example, the sorted rows (A, X, 5), (A, X, 3), (A, Y, 2), (B, Z, 4)
                    // produce X 8, Y 2, Subtotal- A 10, Z 4, Subtotal- B 4 and GRAND TOTAL 14.
                    foreach (string header in ColumnFields.Reverse())
                    {
                        // Format and the data fields are skipped, so one row is written per
                        // grouping level.
                        if (header.ToString() != "Format" && DataField.All(s => header.ToString() != s))
                        {
                            // Levels that never got an entry in listForSum make First
                            // throw; the catch skips that subtotal so the grand total is still
                            // written.
                            try
                            {
                                final.Rows.Add(1);
                                DataRow finalRow = final.Rows[final.Rows.Count - 1];

                                if (checker == null)
                                { checker = listForSum.First().Column1.ToString(); }

                                if (header.ToString() == checker)
                                {
                                    finalRow[header] = listForSum.First(forSum => forSum.Column1 == header.ToString()).Column2;
                                    finalRow["Format"] = "0";
                                }
                                else
                                {
                                    finalRow[header] = "Subtotal- " + listForSum.First(forSum => forSum.Column1 == header.ToString()).Column2;
                                    finalRow["Format"] = subtotalTmp.Table.Columns[header].Ordinal;
                                }

                                //wyswietlanie wartości w poszczególnych komórkach datagrid'a
                                int j = 0;
                                foreach (string datafield in DataField)
                                {
                                    // Unlike a group break, the sums are not reset, because no
                                    // rows follow.
                                    finalRow[datafield] = listForSum.First(forSum => forSum.Column1 == header).Column3[j];
                                    j++;
                                }

                                foreach (string test in ColumnFields.Reverse())
                                {
                                    if (test != "Format" && test != header.ToString() && ColumnFields.Reverse().ToList().IndexOf(test) > ColumnFields.Reverse().ToList().IndexOf(header))
                                    {
                                        finalRow[test] = listForSum.First(forSum => forSum.Column1 == test.ToString()).Column2;
                                    }
                                }
                            }
                            catch
                            {
                                Console.WriteLine("subtotal wyjatek");
                            }
                        }
                    }
                    // The grand total row keeps the 1 that Rows.Add(1) put in column 0, and its
                    // label goes into column 1, the second output column.
                    final.Rows.Add(1);
                    DataRow grandTotalRow = final.Rows[final.Rows.Count - 1];
                    grandTotalRow[1] = "GRAND TOTAL";
                    int k = 0;

                    //wyswietlanie wartości w poszczególnych komórkach datagrid'a
                    foreach (string datafield in DataField)
                    {
                        // Each data field has at most one entry in listForGrandTotals, so Sum
                        // reads that entry, or gives 0 when the field never appeared.
                        grandTotalRow[datafield] = listForGrandTotals.Where(forGrandTotals => forGrandTotals.Column1 == datafield).Sum(forGrandTotals => forGrandTotals.Column2);
                        k++;
                    }
                }
            }
            // The first row with Format "0" has its Format changed to "010" followed by the number
            // of grouping columns minus data fields; NumberConverter and ColumnIndexConverter read
            // this "010" prefix. Without data records no row has Format "0".
            var maxFormatRow = final.Select("Format like '0'").FirstOrDefault();
            // LIKE without wildcards matches the exact value "0". If no row matches, maxFormatRow
            // is null and no marker is written.
            var maxRowIndex = final.Rows.IndexOf(maxFormatRow);
            if (maxFormatRow != null)
            {
                var rowToChange = final.Rows[maxRowIndex];
                // With 4 ColumnFields and 1 DataField, the first aggregated row's code becomes
                // "0103".
                rowToChange[0] = "0" + "10"+(ColumnFields.Count()- DataField.Count()).ToString();
            }

            return final;
        }

    }

    //formatowanie komorek jako duze dla subtotal oraz grand total
    public class SumTotalConverter: IValueConverter
    {
        /// <summary>
        /// Only dO is used in the decision. dOpre1 and dO1 record the first converted row's code,
        /// and j counts calls.
        /// </summary>
        bool czy = false;
        string dOpre = "";
        int dO = 0;
        string dOpre1 = "";
        int dO1 = 0;
        bool pierwszyWiersz = true;
        int columnIndx = 0;
        int j = 0; 

        public Object Convert(object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)

        {

            DataGridCell dgc = (DataGridCell)value;

            DataRowView row = (DataRowView)dgc.DataContext;
            if (j == 0)
            {
                dOpre1 = row.Row.ItemArray[0].ToString();
                dO1 = int.Parse(dOpre1.Replace("|", "0"));
                Console.WriteLine("idndex kolumny gdzie nie formatować jak subtotal --- "+dOpre1);
            }
            j++;
            dOpre = (string)row.Row.ItemArray[0];
            // int.Parse requires the code to be digits, with "|" read as 0. Example: a subtotal
            // with code "2" gives dO = 2, so its cells from DisplayIndex 2 on return true, and the
            // grand total's "1" marks from column 1.
            dO = int.Parse(dOpre.Replace("|", "0"));

            //formatowanie wierszy subtotal i total grand
            if (row.Row.ItemArray[0].ToString().Substring(0, 1).Replace("|", "0") != "0" && dgc.Column.DisplayIndex >= dO && pierwszyWiersz)
            {
                // Codes starting with 0 (aggregated rows and the "010" marker) and header rows
                // never return true. pierwszyWiersz is never reassigned, so it does not change the
                // outcome.
                czy = true;
            }
            else 
            {
                czy = false;
            }
            columnIndx = dgc.Column.DisplayIndex;
            return czy;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)

        {

            throw new NotSupportedException();

        }
    }

    public class ColumnPivotHeaders : IValueConverter
    {
        private List<ForTrigger> _items = new List<ForTrigger>();
        public string porownanie = " Start ";

        public Object Convert(object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
        {

            DataGridCell dgc = (DataGridCell)value;

            DataRowView row = (DataRowView)dgc.DataContext;
            Console.WriteLine("wyjąteczek : " + row.Row.ItemArray[0].ToString().Substring(0, 1));
         
            // True only for header rows, whose code begins with "|". An empty code makes Substring
            // throw ArgumentOutOfRangeException.
            if (row.Row.ItemArray[0].ToString().Substring(0, 1) == "|")
                {
                    return true;
                }
                else
                {
                    return false;
                }
            
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)

        {

            throw new NotSupportedException();

        }
    }

    public class ColumnPivotHeaders1 : IValueConverter
    {
        private List<ForTrigger> _items = new List<ForTrigger>();
        /// <summary>
        /// porownanie holds the previously converted cell's text across all rows and columns, so
        /// "previous" follows the order in which cells are converted.
        /// </summary>
        public string porownanie = " Start ";

        public Object Convert(object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {

                DataGridCell dgc = (DataGridCell)value;

                DataRowView row = (DataRowView)dgc.DataContext;
                string popInput = "";
                try
                {
                    // True for a header-row cell whose text equals the previous cell's text or is
                    // null. The cell is found by DisplayIndex, which assumes display order matches
                    // the table's column order.
                    if ((((string)row.Row.ItemArray[dgc.Column.DisplayIndex]) == porownanie || ((string)row.Row.ItemArray[dgc.Column.DisplayIndex]) == null) && row.Row.ItemArray[0].ToString().Substring(0, 1) == "|")
                    {
                        popInput = "1";
                    }
                    else { popInput = "3"; }
                }
                catch
                {
                    // Any exception in the comparison counts as no match.
                    popInput = "3";
                    Console.WriteLine("wyjatek input 1");
                }

                // A DBNull cell cannot be cast to string, so this throws InvalidCastException. The
                // converter then returns UnsetValue without updating porownanie.
                porownanie = (string)row.Row.ItemArray[dgc.Column.DisplayIndex];

                switch (popInput)
                {
                    case "1":
                        return true;
                    case "3":
                        return false;
                    default:
                        return false;

                }
            }
            catch (InvalidCastException)
            {

                return System.Windows.DependencyProperty.UnsetValue;

            }

        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)

        {

            throw new NotSupportedException();

        }
    }



    //wyswietlanie jako subtotle dla niższej kolumny oraz indent w subtotal i grand total w jednej konwersji
    public class ValueToBrushConverter : IValueConverter
        {
        /// <summary>
        /// _items maps each column header text to the last value seen in that column. popInput
        /// holds the previous call's result, and dO1 is fixed at 100 on the first call and caps the
        /// columns considered.
        /// </summary>
        string dOpre1 = "";
        int dO1 = 0;
        int j = 0;
        private List<ForTrigger> _items = new List<ForTrigger>();
        string popInput = "";
        public string porownanie = " Start ";

        public Object Convert(object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
            {

                string input = "";
                string columnName = "";

                try
                {
                    DataGridCell dgc = (DataGridCell)value;

                    DataRowView row = (DataRowView)dgc.DataContext;
                    if (j == 0)
                    {
                        dOpre1 = row.Row.ItemArray[0].ToString();
                        dO1 = 100;
                    }
                    j++;
                    string cellValue = (string)row.Row.ItemArray[dgc.Column.DisplayIndex];
                try
                {

                    //for subtotal and grand total
                    if (_items.First(item => item.Column1 == dgc.Column.Header.ToString()).Column2 == cellValue && (dgc.Column.DisplayIndex <= dO1) && row.Row.ItemArray[0].ToString().Substring(0, 1) != "|")
                    {
                            // A cell is flagged when its column's last value repeats and the row
                            // is not a header row. Outside column 1, it stays flagged only if the
                            // previous conversion was flagged. So in a row converted left to
                            // right, repeats in columns 1 and 2 followed by a change in column 3
                            // flag 1 and 2, while a repeat in column 4 is not flagged.
                            input = "1";

                            //weird way to enforce ident if super low is empty
                            if (dgc.Column.DisplayIndex == 1)
                            {
                                popInput = "1";
                            }
                            if (popInput == "3")
                            { input = "3";  }
                                  
                        }
                        else
                        {
                            input = "3";
                        }
                    }
                    catch
                    {
                        // A column with no stored value yet makes First throw, which counts as not
                        // flagged. popInput is overwritten with input just below.
                        input = "3";
                        popInput = "1";
                        Console.WriteLine("wyjatek input 1 ValueToBrushConverter");
                    }
                    popInput = input;
                    columnName = dgc.Column.Header.ToString();
                    porownanie = cellValue;

                    // Header rows also update _items, so the first data row under a header
                    // compares against the header's text.
                    if (_items.Exists(item => item.Column1 == columnName) && dgc.Column.DisplayIndex < dO1)
                    {
                        _items.First(item => item.Column1 == columnName).Column2 = porownanie;
                    }
                    else { _items.Add(new ForTrigger { Column1 = columnName, Column2 = porownanie });  }
                }
                catch (InvalidCastException)
                {

                    // A DBNull cell fails the string cast and yields UnsetValue, leaving _items
                    // and popInput unchanged for that call.
                    return System.Windows.DependencyProperty.UnsetValue;

                }

            //kolory dla wszystkich kolumn
            switch (input)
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
