/*
 * Turns the rows of a source table into separator, subtotal and grand-total rows for a chart,
 * taking the rows in the order of the table's default view without sorting them. One pass walks
 * the rows and, within each row, the listed columns from last to first. ForSum entries keep, for
 * each grouping column, the previous row's value and running sums of the data fields. A change in
 * that column or in any column before it writes a subtotal row. After the last row every open
 * subtotal is flushed and a grand total is appended.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;

namespace Reports
{
	public class ChartTable
	{
		DataTable _SourceTable = new DataTable();
		IEnumerable<DataRow> _Source = new List<DataRow>();

		public ChartTable(DataTable SourceTable)
		{
			_SourceTable = SourceTable;

			_Source = _SourceTable.Rows.Cast<DataRow>();

		}
        /// <summary>
        /// ColumnFields lists the report columns, each of which must also be a source column, and
        /// "Format" must be among them because every staged row sets that cell by name. DataField
        /// names the columns to sum.
        /// </summary>
        public DataTable ChartTableData(string[] ColumnFields, string[] DataField, string[] ColumnDimentions)
        {
            // One entry per grouping column: Column2 is the value from the previous row, and
            // Column3 holds the running sums of the data fields, in the same order as DataField.
            List<ForSum> listForSum = new List<ForSum>();
            // Set to the first ForSum created, which in the first row is the last grouping column
            // of ColumnFields; its subtotals are labelled with the bare value and Format "0".
            string columnFields = null;
            List<ForGrandTotals> listForGrandTotals = new List<ForGrandTotals>();
            DataTable _ReportTable = new DataTable();
            // DefaultView.ToTable() copies the rows in the view's current sort and filter order,
            // and groups are detected in that order.
            List<DataRow> _SourceListRow = _SourceTable.DefaultView.ToTable().AsEnumerable().ToList();
            foreach (string dim in ColumnFields)
            {
                _ReportTable.Columns.Add(dim);
            }

            int counter_row = 0;
            foreach (DataRow _SourceRow in _SourceListRow)
            {

                DataRow _reportRow;
                
                // The staged row is never attached for ordinary source rows; it only carries this
                // row's values into the sums and labels.
                _reportRow = _ReportTable.NewRow();
                counter_row++;
                // Source rows marked "|||" or "||||" in column 0 are copied as separators and add
                // nothing to any sum.
                if(_SourceRow[0].ToString() != "|||" && _SourceRow[0].ToString() != "||||")
                {
//--------------------------------- Jeżeli kolumna nie zawiera tekstu |||||||
                    _reportRow["Format"] = "9999";
                    foreach (string ColumnField in ColumnFields.Reverse())
                    {
                        // A null source value is stored as "0", so a null data field adds nothing
                        // to the totals.
                        string format = "0";
//-------------------------- Gdy wartość w wierszu źródłowym jest nullem
                        if (_SourceRow.Field<object>(_SourceTable.Columns.IndexOf(ColumnField)) != null)
                        {
                            format = _SourceRow.Field<object>(_SourceTable.Columns.IndexOf(ColumnField)).ToString();
                        }
                        _reportRow[ColumnField] = format;
						if (Array.Exists(DataField, element => element == ColumnField)) //jeżeli element kolumny raportu jest w liście do sumowania
						{
							if (listForGrandTotals.Exists(ForGrandTotals => ForGrandTotals.Column1 == ColumnField.ToString()))//jeżeli w liście istnieje już taka nazwa Field, dokonaj sumy
							{
								listForGrandTotals.First(ForGrandTotals => ForGrandTotals.Column1 == ColumnField).Column2 = listForGrandTotals.First(ForGrandTotals => ForGrandTotals.Column1 == ColumnField).Column2 + Convert.ToDouble(_reportRow[ColumnField]);
							}
							else {
								listForGrandTotals.Add(new ForGrandTotals() { Column1 = ColumnField, Column2 = Convert.ToDouble(_reportRow[ColumnField]) });
							}

						}

						if (ColumnField.ToString() != "Format" && (!Array.Exists(DataField, element => element == ColumnField)))
						{
							if (listForSum.Exists(ForSum => ForSum.Column1 == ColumnField.ToString()))
							{
								bool suma = false;
								if (listForSum.First(ForSum => ForSum.Column1 == ColumnField.ToString()).Column2 == _reportRow[ColumnField].ToString())
								{
									suma = true;
									string prewField = "";
									string actualField = "";
									bool lastFieldFound = false;
									// lastFieldFound becomes true one step after ColumnField, so
									// the check covers every column before it in ColumnFields.
									// Those columns are handled later in this row, so their ForSum
									// still holds the previous row's value and is compared with
									// the source row directly.
									foreach (string findfield in ColumnFields.Reverse())
									{
										prewField = actualField;
										actualField = findfield;
										if (prewField == ColumnField) lastFieldFound = true;
										if (listForSum.Exists(ForSum => ForSum.Column1 == actualField.ToString()))
										{
											// A null cell compares as "0", the form stored above.
											if (lastFieldFound && (listForSum.First(ForSum => ForSum.Column1 == actualField.ToString()).Column2 != (_SourceRow.Field<object>(_SourceTable.Columns.IndexOf(actualField)) ?? "0").ToString()))
											{
												suma = false;
												Console.WriteLine(suma + "SUBTOTAL PRZYPADEK GDZIE następna kolumna nie jest równa poprzednikowi" + ColumnField + " następna" + actualField + "   " + listForSum.First(ForSum => ForSum.Column1 == actualField.ToString()).Column2 + "  -- " + (_SourceRow.Field<object>(_SourceTable.Columns.IndexOf(actualField)) ?? "0").ToString());
											}
										}

									}
								}

								// Example with grouping columns Region, City and data field
								// Amount, rows (A,X,1),(A,X,2),(A,Y,4): the third row changes
								// City, so City's sum 3 goes into a subtotal and restarts at 4,
								// while Region still equals A and grows to 7.
								if (suma)
								{
									int counter = 0;
									foreach (string df in DataField)
									{
										listForSum.First(ForSum => ForSum.Column1 == ColumnField).Column3[counter] = listForSum.First(ForSum => ForSum.Column1 == ColumnField).Column3[counter] + Convert.ToDouble(_reportRow[DataField[counter]]); //poprzednia wartość kolejna kolumna + wartość kolejnej kolumny
										counter++;

									}

								}
								else
								{
									_ReportTable.Rows.Add(1);
									DataRow _subTotalRow = _ReportTable.Rows[_ReportTable.Rows.Count - 1];

									if (columnFields == null) { columnFields = listForSum.First().Column1.ToString(); }
									Console.WriteLine("ostatniColumnFields  " + columnFields);
									// The innermost grouping column is labelled with its previous
									// value and Format "0"; outer columns get "Subtotal- " plus
									// the value and their column ordinal as Format.
									if (ColumnField.ToString() == columnFields)
									{
										_subTotalRow[ColumnField] = listForSum.First(ForSum => ForSum.Column1 == ColumnField.ToString()).Column2;
										_subTotalRow["Format"] = "0";
									}
									else
									{
										_subTotalRow[ColumnField] = ("Subtotal- " + listForSum.First(ForSum => ForSum.Column1 == ColumnField.ToString()).Column2);
										_subTotalRow["Format"] = _reportRow.Table.Columns[ColumnField].Ordinal;
									}

									int counter = 0;
									foreach (string df in DataField)
									{
										_subTotalRow[df] = listForSum.First(ForSum => ForSum.Column1 == ColumnField).Column3[counter];
										listForSum.First(ForSum => ForSum.Column1 == ColumnField).Column3[counter] = Convert.ToDouble(_reportRow[DataField[counter]]);
										counter++;
									}
									// Columns before ColumnField in ColumnFields get their
									// previous values, which still describe the closed group
									// because this row has not updated them yet.
									foreach (string findfield in ColumnFields.Reverse())
									{
										if ((findfield != "Format") && (findfield != ColumnField.ToString()) && ColumnFields.Reverse().ToList().IndexOf(findfield) > ColumnFields.Reverse().ToList().IndexOf(ColumnField))
										{
											_subTotalRow[findfield] = listForSum.First(ForSum => ForSum.Column1 == findfield.ToString()).Column2;
										}
									}
								}
							}
							else
							{
								double[] list = new double[DataField.Count()];
								int counter = 0;
								foreach (string df in DataField)
								{
									list[counter] = Convert.ToDouble(_reportRow[DataField[counter]]);
									counter++;
								}
								listForSum.Add(new ForSum() { Column1 = ColumnField, Column2 = _reportRow[ColumnField].ToString(), Column3 = list });
							}

							listForSum.First(ForSum => ForSum.Column1 == ColumnField).Column2 = _reportRow[ColumnField].ToString();

						}
					}
                }
                else
                {
                    // Separator rows copy each listed column, with null cells as empty strings,
                    // and Format is set to "|" afterwards.
                    foreach (string dim_1 in ColumnFields.Reverse())
                    {
                        string format = "";
//-------------------------- Gdy wartość w wierszu źródłowym jest nullem
                        if (_SourceRow.Field<object>(_SourceTable.Columns.IndexOf(dim_1)) != null)
                        {
                            format = _SourceRow.Field<object>(_SourceTable.Columns.IndexOf(dim_1)).ToString();
                            Console.WriteLine("Aż tutaj:naglowek__________________________________" + dim_1.ToString()); 
                            Console.WriteLine("Aż tutaj:wartosc" + format.ToString());            
                        }
                        _reportRow[dim_1] = format;
                    }                    
                    _reportRow["Format"] = "|";
                }

                // Only a row whose first cell holds the "|" marker is added here, so ordinary rows
                // appear in the result only through subtotals.
                if (_reportRow[0] == "|")
                {
                    _ReportTable.Rows.Add(_reportRow);
                }

                // Reached after the last row, even when that row is a separator: each grouping
                // column, innermost first, writes one more subtotal with its open sums.
                if (counter_row == _SourceListRow.Count())
                {
                    foreach (string ColumnField in ColumnFields.Reverse())
                    {

                        if (ColumnField.ToString() != "Format" && (DataField.All(s => ColumnField.ToString() != s)))
                        {
                            // The catch absorbs a failing lookup, as when every row was a
                            // separator and listForSum.First() throws on the empty list.
                            try
                            {
                                _ReportTable.Rows.Add(1);
                                DataRow _subTotalRow = _ReportTable.Rows[_ReportTable.Rows.Count - 1];

                                if (columnFields == null) { columnFields = listForSum.First().Column1.ToString(); }
                                Console.WriteLine("ostatniColumnFields  " + columnFields);
                                if (ColumnField.ToString() == columnFields)
                                {
                                    _subTotalRow[ColumnField] = listForSum.First(ForSum => ForSum.Column1 == ColumnField.ToString()).Column2;
                                    _subTotalRow["Format"] = "0";
                                }
                                else { _subTotalRow[ColumnField] = ("Subtotal- " + listForSum.First(ForSum => ForSum.Column1 == ColumnField.ToString()).Column2); _subTotalRow["Format"] = _reportRow.Table.Columns[ColumnField].Ordinal; }

                                int counter = 0;
                                foreach (string df in DataField)
                                {
                                    _subTotalRow[df] = listForSum.First(ForSum => ForSum.Column1 == ColumnField).Column3[counter];
                                    counter++;
                                }
                                foreach (string findfield in ColumnFields.Reverse())
                                {
                                    if ((findfield != "Format") && (findfield != ColumnField.ToString()) && ColumnFields.Reverse().ToList().IndexOf(findfield) > ColumnFields.Reverse().ToList().IndexOf(ColumnField))
                                    {
                                        _subTotalRow[findfield] = listForSum.First(ForSum => ForSum.Column1 == findfield.ToString()).Column2;
                                    }
                                }
                            }
                            catch { Console.WriteLine("subtotal wyjatek"); }



                        }
                    }
                    // The label goes into column 1; each data cell sums the grand-total entries
                    // for its field, which gives 0 when there are none.
                    _ReportTable.Rows.Add(1);
                    DataRow _GrandTotalRow = _ReportTable.Rows[_ReportTable.Rows.Count - 1];
                    _GrandTotalRow[1] = "GRAND TOTAL";
                    int count = 0;
                    foreach (string df in DataField)
                    {
                        _GrandTotalRow[df] = listForGrandTotals.Where(ForGrandTotals => ForGrandTotals.Column1 == df).Sum(ForGrandTotals => ForGrandTotals.Column2);
                        count++;
                    }

                }

            }

            // No row has Format "0" when every source row is a separator, or there are none.
            DataRow maxFormatRow = _ReportTable.Select("Format like '0'").FirstOrDefault();
            int maxRowIndex = (_ReportTable.Rows.IndexOf(maxFormatRow));
            // The first Format "0" row gets "0" + "10" + the count of non-data names in its first
            // cell; 4 names with 1 data field give "0103".
            if (maxFormatRow != null) _ReportTable.Rows[maxRowIndex][0] = ("0" + "10" + (ColumnFields.Count() - DataField.Count()).ToString());
            // Writes every cell of a copy of the result to the console; the returned table is not
            // changed by this loop.
            List<DataRow> _SourceListRow_arranged = _ReportTable.DefaultView.ToTable().AsEnumerable().ToList();
            foreach (DataRow _SourceRow in _SourceListRow_arranged)
            {
                foreach(Object value in _SourceRow.ItemArray)
                {
                    value.ToString();
                
           
                Console.WriteLine("@@@@@@@ 15022017 @@@@@@@@" + value.ToString());
                
                }
            }



            return _ReportTable;
        }
    }
}
