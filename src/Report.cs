/*
 * Builds a subtotal report from a source table. ForSum and ForGrandTotals hold the running state,
 * and ReportData sorts the rows by the listed columns, then walks them once and writes a subtotal
 * row whenever a grouping column or any column before it changes. The result has a leading Format
 * column followed by ColumnFields. Staged detail rows are never added, so the result holds only
 * subtotal rows and a final grand-total row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;

namespace Reports
{
    /// <summary>
    /// State kept per grouping column: Column1 is its name, Column2 the value from the latest row,
    /// and Column3 the running sums of each data field in DataField order.
    /// </summary>
    public class ForSum {
        public string Column1 { get; set; }
        public string Column2 { get; set; }
        public double[] Column3 { get; set; }
    }
    /// <summary>
    /// Running total of one data field, keyed by the field name in Column1.
    /// </summary>
    public class ForGrandTotals
    {
        public string Column1 { get; set; }
        public double Column2 { get; set; }
    }
    public class Report
    {
        DataTable Report_SourceTable = new DataTable();
        IEnumerable<DataRow> Report_Source = new List<DataRow>();

        public Report(DataTable SourceTable)
        {
            Report_SourceTable = SourceTable;
            Report_Source = Report_SourceTable.Rows.Cast<DataRow>();

        }
        /// <summary>
        /// ColumnFields must not contain "Format", since that column is added first and a second
        /// Columns.Add of the same name throws DuplicateNameException. DataField names the columns
        /// summed into subtotals and the grand total.
        /// </summary>
        public DataTable ReportData(string[] ColumnFields, string[] DataField )
        {
            List<ForSum> listForSum = new List<ForSum>();
            string columnFields = null;
            List<ForGrandTotals> listForGrandTotals = new List<ForGrandTotals>();
            DataTable ReportTable = new DataTable();

            List<DataRow> SourceListRow = Report_SourceTable.DefaultView.ToTable().AsEnumerable().ToList();

            int[] order = new int[ColumnFields.Count()];
            int i = 0;
            foreach (string dim in ColumnFields)
            {
                // IndexOf returns -1 for a name the source lacks, and the sort's indexed read then
                // throws, so every name in ColumnFields must be a source column.
                order[i] = Report_SourceTable.Columns.IndexOf(ColumnFields[i]);
                i++;
            }

            // A stable OrderBy applied from the last key to the first sorts by ColumnFields[0],
            // then by the next name, and so on. Keys compare as text, so "10" sorts before "9",
            // and DBNull, whose text is "", comes first.
            for (int index = order.Count() - 1; index >= 0; index--)
                SourceListRow = SourceListRow.OrderBy(x => x[order[index]].ToString()).ToList();
          
            
         // Format takes ordinal 0 and ColumnFields start at 1, so the grand-total label written to
         // column 1 lands under ColumnFields[0].
         ReportTable.Columns.Add("Format");
                foreach (string dim in ColumnFields)
                {
                    ReportTable.Columns.Add(dim);
                }

                int counter_row = 0;
                    foreach (DataRow SourceRow in SourceListRow)
                    {

                        DataRow reportRow;
                        // reportRow is never added to ReportTable; it only stages this row's
                        // values for the sums and the subtotal labels.
                        reportRow = ReportTable.NewRow();


                        counter_row++;
                        reportRow["Format"] = "9999";
                        // Going last to first fills data cells before the grouping columns read
                        // them, which requires every DataField name to follow all grouping columns
                        // in ColumnFields.
                        foreach (string ColumnField in ColumnFields.Reverse())
                        {
                            // A null cell becomes "", so the value keeps the same form as the sort
                            // key; a null data field counts as "0".
                            string format = (SourceRow.Field<object>(Report_SourceTable.Columns.IndexOf(ColumnField)) ?? (Array.Exists(DataField, element => element == ColumnField) ? "0" : "")).ToString();
                            reportRow[ColumnField] = format;
                            if (Array.Exists(DataField, element => element == ColumnField)) //jeżeli element kolumny raportu jest w liście do sumowania
                            {
                                if (listForGrandTotals.Exists(ForGrandTotals => ForGrandTotals.Column1 == ColumnField.ToString()))//jeżeli w liście istnieje już taka nazwa Field, dokonaj sumy
                                {
                                    listForGrandTotals.First(ForGrandTotals => ForGrandTotals.Column1 == ColumnField).Column2 = listForGrandTotals.First(ForGrandTotals => ForGrandTotals.Column1 == ColumnField).Column2 + Convert.ToDouble(reportRow[ColumnField]);
                                }
                                else {
                                    listForGrandTotals.Add(new ForGrandTotals() { Column1 = ColumnField, Column2 = Convert.ToDouble(reportRow[ColumnField]) });
                                }

                            }

                            if (ColumnField.ToString() != "Format" && (!Array.Exists(DataField, element => element == ColumnField)))
                            {
                                if (listForSum.Exists(ForSum => ForSum.Column1 == ColumnField.ToString()))
                                {
                                    bool suma = false;
                                    if (listForSum.First(ForSum => ForSum.Column1 == ColumnField.ToString()).Column2 == reportRow[ColumnField].ToString())
                                    {
                                        suma = true;
                                        string prewField = "";
                                        string actualField = "";
                                        bool lastFieldFound = false;
                                        // Checks each column before ColumnField in ColumnFields.
                                        // Those columns come later in this walk, so their ForSum
                                        // still holds the previous row's value. A change there
                                        // closes the inner group even when the inner value
                                        // repeats.
                                        foreach (string findfield in ColumnFields.Reverse())
                                        {
                                            prewField = actualField;
                                            actualField = findfield;
                                            if (prewField == ColumnField) lastFieldFound = true;
                                            if (listForSum.Exists(ForSum => ForSum.Column1 == actualField.ToString()))
                                            {
                                                if (lastFieldFound && (listForSum.First(ForSum => ForSum.Column1 == actualField.ToString()).Column2 != (SourceRow.Field<object>(Report_SourceTable.Columns.IndexOf(actualField)) ?? "").ToString()))
                                                {
                                                    suma = false;
                                                    Console.WriteLine(suma + "SUBTOTAL PRZYPADEK GDZIE następna kolumna nie jest równa poprzednikowi" + ColumnField + " następna" + actualField + "   " + listForSum.First(ForSum => ForSum.Column1 == actualField.ToString()).Column2 + "  -- " + (SourceRow.Field<object>(Report_SourceTable.Columns.IndexOf(actualField)) ?? "").ToString());
                                                }
                                            }

                                        }
                                    }

                                    // Example with ColumnFields Region, City, Amount (data) and
                                    // sorted rows (A,X,1),(A,X,2),(A,Y,4),(B,Z,8): the third row
                                    // writes City X = 3; the fourth writes City Y = 4 and Region
                                    // "Subtotal- A" = 7. The end adds City Z = 8, "Subtotal- B" =
                                    // 8 and GRAND TOTAL 15.
                                    if (suma)
                                    {
                                        int counter = 0;
                                        foreach (string df in DataField)
                                        {
                                            listForSum.First(ForSum => ForSum.Column1 == ColumnField).Column3[counter] = listForSum.First(ForSum => ForSum.Column1 == ColumnField).Column3[counter] + Convert.ToDouble(reportRow[DataField[counter]]);
                                            counter++;

                                        }

                                    }
                                    else
                                    {
                                        ReportTable.Rows.Add();
                                        DataRow subTotalRow = ReportTable.Rows[ReportTable.Rows.Count - 1];

                                        // Fixed once, to the first ForSum ever created, which is
                                        // the last grouping column in ColumnFields.
                                        if (columnFields == null) { columnFields = listForSum.First().Column1.ToString(); }

                                        if (ColumnField.ToString() == columnFields)
                                        {
                                            subTotalRow[ColumnField] = listForSum.First(ForSum => ForSum.Column1 == ColumnField.ToString()).Column2;
                                            subTotalRow["Format"] = "0";
                                        }
                                        else
                                        {
                                            subTotalRow[ColumnField] = ("Subtotal- " + listForSum.First(ForSum => ForSum.Column1 == ColumnField.ToString()).Column2);
                                            // This is the ordinal in ReportTable, counting Format
                                            // as 0, so ColumnFields[0] gives "1".
                                            subTotalRow["Format"] = reportRow.Table.Columns[ColumnField].Ordinal;
                                        }
                                       
                                        int counter = 0;
                                        foreach (string df in DataField)
                                        {
                                            subTotalRow[df] = listForSum.First(ForSum => ForSum.Column1 == ColumnField).Column3[counter];
                                            // Once the sums have been copied out, they restart
                                            // from the current row, which opens the next group.
                                            listForSum.First(ForSum => ForSum.Column1 == ColumnField).Column3[counter] = Convert.ToDouble(reportRow[DataField[counter]]);
                                            counter++;
                                        }
                                        // Outer columns still hold the closed group's values,
                                        // because they are updated later in this row.
                                        foreach (string findfield in ColumnFields.Reverse())
                                        {
                                            if ((findfield != "Format") && (findfield != ColumnField.ToString()) && ColumnFields.Reverse().ToList().IndexOf(findfield) > ColumnFields.Reverse().ToList().IndexOf(ColumnField))
                                            {
                                                subTotalRow[findfield] = listForSum.First(ForSum => ForSum.Column1 == findfield.ToString()).Column2;
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // First row for this column: its sums start from this row's
                                    // data values.
                                    double[] list = new double[DataField.Count()];
                                    int counter = 0;
                                    foreach (string df in DataField)
                                    {
                                        list[counter] = Convert.ToDouble(reportRow[DataField[counter]]);
                                        counter++;
                                    }
                                    listForSum.Add(new ForSum() { Column1 = ColumnField, Column2 = reportRow[ColumnField].ToString(), Column3 = list });
                                }
                                // Recorded after all comparisons, so the next row is compared
                                // against this value.
                                listForSum.First(ForSum => ForSum.Column1 == ColumnField).Column2 = reportRow[ColumnField].ToString();

                            }
                        }
                        // After the last row, every grouping column, innermost first, writes a
                        // subtotal from its open sums without resetting them.
                        if (counter_row == SourceListRow.Count())
                        {
                            foreach (string ColumnField in ColumnFields.Reverse())
                            {


                                if (ColumnField.ToString() != "Format" && (DataField.All(s => ColumnField.ToString() != s)))
                                {
                                    // The catch absorbs a missing ForSum, as when every listed
                                    // column is a data field and listForSum.First() throws on the
                                    // empty list.
                                    try
                                    {
                                        // Rows.Add(1) puts 1 into Format, which the assignments
                                        // below overwrite.
                                        ReportTable.Rows.Add(1);
                                        DataRow subTotalRow = ReportTable.Rows[ReportTable.Rows.Count - 1];

                                        if (columnFields == null) { columnFields = listForSum.First().Column1.ToString(); }

                                        if (ColumnField.ToString() == columnFields)
                                        {
                                            subTotalRow[ColumnField] = listForSum.First(ForSum => ForSum.Column1 == ColumnField.ToString()).Column2;
                                            subTotalRow["Format"] = "0";
                                        }
                                        else { subTotalRow[ColumnField] = ("Subtotal- " + listForSum.First(ForSum => ForSum.Column1 == ColumnField.ToString()).Column2); subTotalRow["Format"] = reportRow.Table.Columns[ColumnField].Ordinal; }

                                        int counter = 0;
                                        foreach (string df in DataField)
                                        {
                                            subTotalRow[df] = listForSum.First(ForSum => ForSum.Column1 == ColumnField).Column3[counter];
                                            counter++;
                                        }

                                        foreach (string findfield in ColumnFields.Reverse())
                                        {
                                            if ((findfield != "Format") && (findfield != ColumnField.ToString()) && ColumnFields.Reverse().ToList().IndexOf(findfield) > ColumnFields.Reverse().ToList().IndexOf(ColumnField))
                                            {
                                                subTotalRow[findfield] = listForSum.First(ForSum => ForSum.Column1 == findfield.ToString()).Column2;
                                            }
                                        }
                                    }
                                    catch { Console.WriteLine("subtotal wyjatek"); }

                                }
                            }
                            // The grand-total row keeps the 1 in Format. First always finds each
                            // data field, because the first row created an entry for every one of
                            // them.
                            ReportTable.Rows.Add(1);
                            DataRow GrandTotalRow = ReportTable.Rows[ReportTable.Rows.Count - 1];
                            GrandTotalRow[1] = "GRAND TOTAL";
                            int count = 0;
                            foreach (string df in DataField)
                            {
                                GrandTotalRow[df] = listForGrandTotals.First(ForGrandTotals => ForGrandTotals.Column1 == df).Column2;
                                count++;
                            }

                        }
                    }

                // An empty source has no row with Format "0" and is returned without rows.
                DataRow maxFormatRow = ReportTable.Select("Format like '0'").FirstOrDefault();
                int maxRowIndex = (ReportTable.Rows.IndexOf(maxFormatRow));
                // The first Format "0" row gets "0" + "10" + the count of non-data columns; 3
                // columns with 1 data field give "0102".
                if (maxFormatRow != null) ReportTable.Rows[maxRowIndex][0] = ("0" + "10" + (ColumnFields.Count() - DataField.Count()).ToString());
                return ReportTable;

        }
    }
}
