/*
 * Turns a flat DataTable into a grouped chart table. Rows are sorted by the given columns, then
 * walked once while a list of per-column running sums detects value changes. Each finished group
 * gets its own row, each outer group a subtotal row, and after the last row a grand total row is
 * added. The constructor only stores the source table; ChartReportData builds and returns a new
 * table and leaves the source rows in their order. A Format column marks each row's kind: "0" for
 * the innermost level, the column's ordinal in the result for an outer subtotal.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Data.Entity;

namespace Reports
{
    public class ChartReport
    {
        /// <summary>
        /// The table whose DefaultView ChartReportData copies and sorts; set by the constructor.
        /// </summary>
        private DataTable ChartReport_SourceTable = new DataTable();
        private IEnumerable<DataRow> ChartReport_Source = new List<DataRow>();

        /// <summary>
        /// Keeps a reference to the caller's table, so later changes to it or to its DefaultView
        /// show in the next ChartReportData call.
        /// </summary>
        public ChartReport(DataTable SourceTable)
        {
            ChartReport_SourceTable = SourceTable;
            ChartReport_Source = SourceTable.Rows.Cast<DataRow>();
        }

         
        
        /// <summary>
        /// ColumnFields lists the grouping columns outermost first. Each DataField name is read and
        /// written as a column of the result, so it has to be one of ColumnFields. The result holds
        /// only group, subtotal and grand total rows, never the detail rows themselves.
        /// </summary>
        public DataTable ChartReportData(string[] ColumnFields, string[] DataField)
        {
            // One entry per grouping column: Column1 the name, Column2 the value seen on the
            // previous row, Column3 the running sums of the data fields for the group still open
            // at that level.
            List<ForSum> ExistigColumns = new List<ForSum>();
            // Set at the first group break to the first tracked column, which is the last grouping
            // column in ColumnFields because the first row is walked in reverse; rows for that
            // level get Format "0".
            string minColumn = null;
            double[] NormalValue = new double[DataField.Count()];

            
            // One entry per data field with its sum over all rows, written into the grand total
            // row.
            List<ForGrandTotals> Grandtotal = new List<ForGrandTotals>();

            DataTable NewSource = new DataTable();


            // DefaultView.ToTable copies the rows with the view's filter and sort applied, so the
            // source table itself is not reordered.
            List<DataRow> OrderedSource = ChartReport_SourceTable.DefaultView.ToTable().AsEnumerable().ToList();
            
            // Indexes of ColumnFields in the source. The loop below sorts by the last of them
            // first and by the first last; because OrderBy is stable, the result is ordered by
            // ColumnFields[0], then ColumnFields[1], and so on. For example, rows (S,A), (N,B),
            // (N,A) become (N,A), (N,B), (S,A).
            int[] order = new int[ColumnFields.Count()];
            int iterator = 0;
            foreach (string s in ColumnFields)
            {
                order[iterator] = ChartReport_SourceTable.Columns.IndexOf(ColumnFields[iterator]);
                iterator++;
            }

            

            //Sortowania tabeli DataRow 
            for (int index = order.Count() - 1; index >= 0; index--)
                OrderedSource = OrderedSource.OrderBy(x => x[order[index]]).ToList();


            //Ustawienie struktury kolumn DataTable
            NewSource.Columns.Add("Format");
            // Result schema: Format at ordinal 0, then ColumnFields at ordinals 1 onward, which
            // the subtotal rows use as their Format value.
            foreach (string item in ColumnFields)
                NewSource.Columns.Add(item);

            // Counts processed rows so the last one can trigger the final flush.
            int row_numer = 0;
            //Pisanie wierszy

            foreach (DataRow row in OrderedSource)
            {
                // Scratch row with the result's schema that holds the current row's values as
                // text; it is never added to NewSource.
                DataRow newDataRow = NewSource.NewRow();
                row_numer++;
                newDataRow["Format"] = "9999";

                // Walks the innermost column first, so an inner group's row is written before the
                // outer subtotal rows of the same break. Outer columns also still hold the
                // previous row's value while an inner column is checked.
                foreach (string column in ColumnFields.Reverse())
                {
                    //Filing The Source with Full Data - newDataRow
                    string filing = row.Field<object>(ChartReport_SourceTable.Columns.IndexOf(column)).ToString();
                    newDataRow[column] = filing;

                    //Compute Grandtotal of Data Fields
                    if (Array.Exists(DataField, element => element == column))
                    {
                        // Adds the field's value to its grand total, creating the entry the first
                        // time the field is seen.
                        if (Grandtotal.Exists(forGrandTotals => forGrandTotals.Column1 == column.ToString()))
                        { Grandtotal.First(forGrandTotals => forGrandTotals.Column1 == column.ToString()).Column2 = Grandtotal.First(forGrandTotals => forGrandTotals.Column1 == column.ToString()).Column2 + Convert.ToDouble(newDataRow[column]); }
                        else
                        { Grandtotal.Add(new ForGrandTotals { Column1 = column, Column2 = Convert.ToDouble(newDataRow[column]) }); }
                    }

                    //Updating  Columns Subtotals Values
                    //If Column name == exisiting column
                    if (column.ToString() != "Format" && !Array.Exists(DataField, element => element == column))
                        if (ExistigColumns.Exists(forSum => forSum.Column1 == column.ToString()))
                        {
                            // True keeps the current group open and adds to its sums; false closes
                            // it and writes its row.
                            bool Subtot = false;
                            // Check the column is equal to previously added field(Column1)
                            if (ExistigColumns.First(forSum => forSum.Column1 == column.ToString()).Column2 == newDataRow[column].ToString())
                            {
                                Subtot = true;
                                string last_column = "";
                                string current_column = "";
                                // Becomes true once the walk has passed this column; from then on
                                // the columns met are the outer ones, listed earlier in
                                // ColumnFields.
                                bool czy_zgodne = false;
                                foreach (string temp in ColumnFields.Reverse())
                                {
                                    last_column = current_column;
                                    current_column = temp;

                                    if (last_column == column) czy_zgodne = true;
                                    //All Exisiting Columns
                                    if (ExistigColumns.Exists(forSum => forSum.Column1 == current_column.ToString()))
                                    {
                                        //czy zgodne
                                        //Lookup
                                        if (czy_zgodne)
                                        {
                                            // Compares with the source row because the scratch
                                            // row's outer columns are not filled yet on this
                                            // reversed walk, while their stored Column2 still
                                            // holds the previous row's value.
                                            if (ExistigColumns.First(forSum => forSum.Column1 == current_column.ToString()).Column2 != row.Field<object>(ChartReport_SourceTable.Columns.IndexOf(current_column)).ToString())
                                            {
                                                Subtot = false;
                                                Console.WriteLine(Subtot.ToString() + "SUBTOTAL PRZYPADEK GDZIE następna kolumna nie jest równa poprzednikowi" + column + " następna" + current_column + "   " + ExistigColumns.First(forSum => forSum.Column1 == current_column.ToString()).Column2 + "  -- " + row.Field<object>(ChartReport_SourceTable.Columns.IndexOf(current_column)).ToString());

                                            }
                                        }
                                    }
                                }
                            }

                            if (Subtot)
                            {
                                int iterator2 = 0;
                                // Same group: adds this row's data values to the open sums.
                                foreach (string i in DataField)
                                {
                                    ExistigColumns.First(forSum => forSum.Column1 == column).Column3[iterator2] = ExistigColumns.First(forSum => forSum.Column1 == column).Column3[iterator2] + Convert.ToDouble(newDataRow[DataField[iterator2]]);
                                    iterator2++;
                                }
                            }
                            else
                            {
                                // A group break writes the finished subtotal row; the current
                                // detail row itself is never added, as in Report.
                                NewSource.Rows.Add();
                                DataRow NoNameDataRow = NewSource.Rows[NewSource.Rows.Count - 1];
                                // Chosen once, at the first break, from the first entry in
                                // ExistigColumns.
                                if (minColumn == null)
                                {
                                    minColumn = ExistigColumns.First().Column1.ToString();
                                }
                                // The innermost level shows the plain value with Format "0"; outer
                                // levels get a "Subtotal- " label and their column ordinal as
                                // Format, e.g. 1 for ColumnFields[0].
                                if (column.ToString() == minColumn)
                                {
                                    NoNameDataRow[column] = ExistigColumns.First(forSum => forSum.Column1 == column.ToString()).Column2;
                                    NoNameDataRow["Format"] = "0";

                                }
                                else
                                {
                                    NoNameDataRow[column] = "Subtotal- " + ExistigColumns.First(forSum => forSum.Column1 == column.ToString()).Column2;
                                    NoNameDataRow["Format"] = newDataRow.Table.Columns[column].Ordinal;
                                }
                                int iterator2 = 0;

                                // Writes the finished sums, then restarts them with the current
                                // row's values, since that row opens the next group.
                                foreach (string i in DataField)
                                {
                                    NoNameDataRow[i] = ExistigColumns.First(forSum => forSum.Column1 == column).Column3[iterator2];
                                    ExistigColumns.First(forSum => forSum.Column1 == column).Column3[iterator2] = Convert.ToDouble(newDataRow[DataField[iterator2]]);

                                    iterator2++;
                                }
                               

                                // Fills the outer columns, which sit later in the reversed list,
                                // with their stored values, still the previous row's, so the row
                                // shows the group it closes; inner columns stay empty.
                                foreach (string test in ColumnFields.Reverse())
                                {
                                    if (test != "Format" && test != column.ToString() && ColumnFields.Reverse().ToList().IndexOf(test) > ColumnFields.Reverse().ToList().IndexOf(column))
                                    {
                                        NoNameDataRow[test] = ExistigColumns.First(forSum => forSum.Column1 == test.ToString()).Column2;
                                    }
                                }

                            }
                        }
                        else
                        { //Add not existing Column to list
                            // First row seen for this column: starts its sums with this row's data
                            // values. These are read from the scratch row, so they must already be
                            // filled, which the reversed walk does only for data fields listed
                            // after this column in ColumnFields.
                            double[] temp3 = new double[DataField.Count()];
                            int iterator2 = 0;
                            foreach (string i in DataField)
                            {
                                temp3[iterator2] = Convert.ToDouble(newDataRow[DataField[iterator2]]);
                                iterator2++;
                            }
                            ExistigColumns.Add(new ForSum { Column1 = column, Column2 = newDataRow[column].ToString(), Column3 = temp3 });
                        }
                    // Stores this row's value as the one the next row compares against; it runs
                    // after the checks above so they still see the previous value.
                    ExistigColumns.First(forSum => forSum.Column1 == column).Column2 = newDataRow[column].ToString();
                }



                //Przypadek gdy Wszystkie wszystkie trzeba dodać noname
                if (row_numer == OrderedSource.Count())
                {

                    //Up 2 level of noname
                    foreach (string column in ColumnFields.Reverse())
                    {
                        // After the last row every group is still open, so each grouping column,
                        // innermost first, gets its closing row here. It is built as at a group
                        // break but with no sums to restart.
                        if (column.ToString() != "Format" && DataField.All(s => column.ToString() != s))
                        {
                            // An exception at one level is written to the console and that level
                            // is skipped; the row already added by Rows.Add stays in the table,
                            // partly filled.
                            try
                            {
                                // Rows.Add(1) puts 1 in the Format column, which the code below
                                // overwrites.
                                NewSource.Rows.Add(1);

                                DataRow NoNameDataRow = NewSource.Rows[NewSource.Rows.Count - 1];
                                if (minColumn == null)
                                {
                                    minColumn = ExistigColumns.First().Column1.ToString();
                                }
                                if (column.ToString() == minColumn)
                                {
                                    NoNameDataRow[column] = ExistigColumns.First(forSum => forSum.Column1 == column.ToString()).Column2;
                                    NoNameDataRow["Format"] = "0";

                                }
                                else
                                {
                                    NoNameDataRow[column] = "Subtotal- " + ExistigColumns.First(forSum => forSum.Column1 == column.ToString()).Column2;
                                    NoNameDataRow["Format"] = newDataRow.Table.Columns[column].Ordinal;
                                }

                                int iterator2 = 0;

                                foreach (string i in DataField)
                                {
                                    NoNameDataRow[i] = ExistigColumns.First(forSum => forSum.Column1 == column).Column3[iterator2];

                                    iterator2++;
                                }
                                foreach (string test in ColumnFields.Reverse())
                                {
                                    if (test != "Format" && test != column.ToString() && ColumnFields.Reverse().ToList().IndexOf(test) > ColumnFields.Reverse().ToList().IndexOf(column))
                                    {
                                        NoNameDataRow[test] = ExistigColumns.First(forSum => forSum.Column1 == test.ToString()).Column2;
                                    }
                                }
                            }
                            catch { Console.WriteLine("subtotal wyjatek"); }
                        }
                    }

                    // The grand total row keeps Format 1 from Rows.Add(1) and puts its label at
                    // ordinal 1, the first of ColumnFields.
                    NewSource.Rows.Add(1);
                    DataRow GrandNoNameDataRow = NewSource.Rows[NewSource.Rows.Count - 1];
                    GrandNoNameDataRow[1] = "GRAND TOTAL";
                    int iterator22 = 0;
                    //Set Grand Total
                    foreach (string a in DataField)
                    {
                        // Each data field gets its sum over all rows from Grandtotal.
                        GrandNoNameDataRow[a] = Grandtotal.First(forGrandTotals => forGrandTotals.Column1 == a).Column2;
                        iterator22++;
                    }
                }

            }


            // No row has Format "0" when the source has no rows.
            DataRow target = NewSource.Select("Format like '0'").FirstOrDefault();
            // LIKE '0' has no wildcard, so target is the first row whose Format is exactly "0",
            // the first innermost-group row.
            int row_index = NewSource.Rows.IndexOf(target);
            if (target != null)
            {
                DataRow result = NewSource.Rows[row_index];
                // That row's Format becomes "0" + "10" + the number of non-data columns; for
                // example, 3 ColumnFields of which 1 is a data field give "0102".
                result[0] = "0" + "10" + (ColumnFields.Count() - DataField.Count()).ToString();
            }

            return NewSource;


        }
    }        




}
