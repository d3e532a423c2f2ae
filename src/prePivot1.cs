/*
 * Turns a flat DataTable into a wide cross-tab layout. prePivotData sorts a copy of the rows by
 * the dimension columns and collects each distinct combination of dimension values. It builds one
 * column per combination and data field, plus one per column field and one total column per data
 * field. It writes header rows, then one data row per source row, and hands the table and its
 * header lists to Pivot1.PivotData. Extract instead returns the rows sorted and cut down to chosen
 * columns.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;

namespace Reports
{
    public class prePivot1
    {
        System.Data.DataTable _preSourceTable = new DataTable();
        IEnumerable<System.Data.DataRow> _preSource = new List<DataRow>();

        /// <summary>
        /// Keeps a reference to the table, not a copy. prePivotData reads its DefaultView at call
        /// time, so the view's current filter and sort decide which rows take part.
        /// </summary>
        public prePivot1(DataTable SourceTable)
        {
            _preSourceTable = SourceTable;
            _preSource = SourceTable.Rows.Cast<DataRow>();
        }

        /// <summary>
        /// ColumnFields become row labels, DataField the measures spread across combination
        /// columns, and ColumnDimentions define the combinations. At least one dimension is needed,
        /// since every entry is read at index 0. Field and measure names must differ, because each
        /// becomes a column name. Example: fields [Region], measure [Sales], dimension [Year], with
        /// rows (R1, 2020, 5) and (R2, 2021, 7), give columns Format, Region, 0, 1, Sales.
        /// </summary>
        public DataTable prePivotData(string[] ColumnFields, string[] DataField, string[] ColumnDimentions)
        {
            DataTable pivotTable = new DataTable();
            // ToTable copies the view's rows, so the sorts below never reorder the source table.
            List<DataRow> list = _preSourceTable.DefaultView.ToTable().AsEnumerable().ToList();
            int[] order = new int[ColumnDimentions.Count()];
            int j = 0;
            foreach (string i in ColumnDimentions)
            {
                // IndexOf gives -1 for an unknown column name. The sort below then throws, and the
                // catch shows the message and carries on with the rows partly sorted.
                order[j] = _preSourceTable.Columns.IndexOf(ColumnDimentions[j]);
                j++;
            }
            // Sorting once per dimension, last to first, relies on OrderBy being stable, so the
            // first dimension ends as the primary key. Values compare as strings, so "10" sorts
            // before "9".
            try{ for (int i = order.Count() - 1; i >= 0; i--)  list = list.OrderBy(x => x[order[i]].ToString()).ToList(); }
            catch (Exception e){ MessageBox.Show(e.Message + "Order by- Continue"); }
            // tworzenie nagłówków tabeli
            pivotTable.Columns.Add("Format");
            DataRow dr = pivotTable.NewRow();
            dr[0] = "Format";
            List<List<wymiarkolumnWartosc>> order1 = new List<List<wymiarkolumnWartosc>>();   // lista pierwszego nagłówka pivota
            List<List<wymiarkolumnWartosc>> prekG = new List<List<wymiarkolumnWartosc>>();   // lista kombinacji wymiarów
            List<string> NaglKolumny = new List<string>();                            // lista wyrażeń używanych do tworzenia nagłówka pivota
            List<string> naglowkiPivotaWszystkie = new List<string>();
            // Each column field gets an entry with one empty element per dimension, so later loops
            // can index any entry by dimension position. Its column is named after the field
            // itself.
            foreach (string i in ColumnFields)
            {
                List<wymiarkolumnWartosc> prekomb = new List<wymiarkolumnWartosc>();    // kombinajca wszystkich wymiarów z jednym pivotem
                foreach (string k in ColumnDimentions)
                {
                    wymiarkolumnWartosc eleWartWym = new wymiarkolumnWartosc();    // lista kombinacji wymiarów
                    eleWartWym.naglowekPivota = i;
                    eleWartWym.KolumnaMiara = i;
                    eleWartWym.KolumnaWymiar = "";
                    eleWartWym.WartoscWymiar = "";
                    eleWartWym.KolumnaWymiarIndex = 0;
                    prekomb.Add(eleWartWym);
                }
                order1.Add(prekomb);
                System.Console.WriteLine("milego------------------------------------------------------------------");
               
            }
            // tworzenie kombinacji wymiarów
            foreach (System.Data.DataRow value in list)
            {
                // Builds the row's combination as (dimension name, value text) pairs. DBNull gives
                // an empty string, the same form the later row matching produces with ?? "".
                List<wymiarkolumnWartosc> prekombinacjawymiaromiar = new List<wymiarkolumnWartosc>(ColumnDimentions.Count());  // kombinajca wszystkich wymiarów z jednym pivotem
                int test = 0;
                foreach (string k in ColumnDimentions)
                {
                    wymiarkolumnWartosc prekombinacjawymiaromiarElement = new wymiarkolumnWartosc();    // lista kombinacji wymiarów
                            prekombinacjawymiaromiarElement.KolumnaMiara = "null";
                            prekombinacjawymiaromiarElement.KolumnaWymiar = k;
                            prekombinacjawymiaromiarElement.WartoscWymiar = value[k].ToString();
                        prekombinacjawymiaromiar.Add(prekombinacjawymiaromiarElement);
                }
                if (prekG.Count() != 0)   // jeżeli jest więcej niż jedna linijka to dodaj jeśli nie będzto powtórzka
                {
                    // Compares only with the last stored combination, which drops repeats because
                    // the rows are sorted by the same dimensions. Sorted (A,X), (A,X), (A,Y),
                    // (B,X) leave (A,X), (A,Y), (B,X). IndexOf finds v by reference, giving its
                    // own position.
                    foreach (wymiarkolumnWartosc v in prekG.Last())
                    {
                        if (prekombinacjawymiaromiar[prekG.Last().IndexOf(v)].WartoscWymiar != prekG.Last()[prekG.Last().IndexOf(v)].WartoscWymiar) test = 1;                           
                        System.Console.WriteLine("test: " + test + " sublist :" + prekombinacjawymiaromiar[prekG.Last().IndexOf(v)].WartoscWymiar 
                            + " prekombinacjawymiarow.Last: " + prekG.Last()[prekG.Last().IndexOf(v)].WartoscWymiar);
                    }
                    if(test==1)
                    {
                        prekG.Add(prekombinacjawymiaromiar);
                        test = 0;
                    }
                }  else { prekG.Add(prekombinacjawymiaromiar); }
            }
            // dodaj kolumny do oredr1 (pierwsze naglowki)
            foreach (List<wymiarkolumnWartosc> i in prekG)
            {
                // Each combination is copied once per data field, and element 0 of the copy
                // records which measure its column shows, so two measures over three combinations
                // give six entries.
                foreach (string DataFieldlist in DataField)
                {
                    List<wymiarkolumnWartosc> prekomb = new List<wymiarkolumnWartosc>(ColumnDimentions.Count());    // kombinajca wszystkich wymiarów z jednym pivotem
                    foreach (wymiarkolumnWartosc k in i)
                    {
                        wymiarkolumnWartosc eleWartWym = new wymiarkolumnWartosc();    // lista kombinacji wymiarów
                        eleWartWym.KolumnaMiara = k.KolumnaMiara;
                        eleWartWym.KolumnaWymiar = k.KolumnaWymiar;
                        eleWartWym.WartoscWymiar = k.WartoscWymiar;
                        prekomb.Add(eleWartWym);

                    }
                    order1.Add(prekomb);
                    order1.Last()[0].KolumnaMiara = DataFieldlist;
                }
                System.Console.WriteLine("TTTTTTTTTTTTTTTT"+order1.Last()[0].KolumnaMiara + "pacz sie tu");
            }
            foreach (string DataFieldlist in DataField)   // dodawanie kolumny totali
            {
                List<wymiarkolumnWartosc> prekomb = new List<wymiarkolumnWartosc>();    // kombinajca wszystkich wymiarów z jednym pivotem
                foreach (string k in ColumnDimentions)
                {
                    wymiarkolumnWartosc eleWartWym = new wymiarkolumnWartosc();    // lista kombinacji wymiarów
                    eleWartWym.naglowekPivota = DataFieldlist;
                    // A total entry's column is named after the data field, and its measure label
                    // reads Total-<field>.
                    eleWartWym.KolumnaMiara = "Total-"+ DataFieldlist;
                    eleWartWym.KolumnaWymiar = "";
                    eleWartWym.WartoscWymiar = "";
                    eleWartWym.KolumnaWymiarIndex = 0;
                    prekomb.Add(eleWartWym);
                }
                order1.Add(prekomb);
                System.Console.WriteLine("milego------------------------------------------------------------------");
            }

            // pisanie naglówków kolumn
            naglowkiPivotaWszystkie.Add("Format");

            // Only combination entries carry a dimension name on element 0. They are renamed 0, 1,
            // 2, ..., which become their column names, while column-field and total entries keep
            // field names.
            int NumeracjaElementowPivota = 0;
            foreach (List<wymiarkolumnWartosc> ORDER in order1)
            {
                if (ORDER[0].KolumnaWymiar != "") {
                    ORDER[0].naglowekPivota = NumeracjaElementowPivota + "";
                    NaglKolumny.Add(ORDER[0].naglowekPivota.ToString());
                    NumeracjaElementowPivota++;
                }
                pivotTable.Columns.Add(ORDER[0].naglowekPivota.ToString());
                naglowkiPivotaWszystkie.Add(ORDER[0].naglowekPivota.ToString());
            }

            // NaglKolumny ends as the numbered combination columns followed by the data field
            // names. naglowkiPivotaWszystkie holds every column name, starting with Format.
            NaglKolumny.AddRange(DataField);
            // tu się sprawdza co jest w subnaglówkach 
            foreach (List<wymiarkolumnWartosc> ORDER in prekG)
            {
                System.Console.WriteLine("prekombinuuuuuuuuu" + ORDER[0].naglowekPivota + "fff" + ORDER[0].KolumnaMiara);
            }
            System.Console.WriteLine(" elementy wymiarów tutaj powinno");
            int groupnr = 0;
            // wiersz z nazwami wymiarów
            int indeksWymiaru = 0;
            DataRow drWymiary = pivotTable.NewRow();
            // The Format column tags each row's kind: ||| for dimension-name and dimension-value
            // rows, |||| for the measure-name row, and 9999 for data rows.
            drWymiary["Format"] = "|||";
            // The entry right after the column-field entries is the first combination, so its
            // dimension names label the header row. With no rows in the source there is no
            // combination, and the first total entry is read instead. The loop writes to columns
            // "0", "1", ..., one for each dimension, as far as there are such columns.
            foreach (wymiarkolumnWartosc elementORDERA in order1[ColumnFields.Count()])
            {
                if (pivotTable.Columns.Contains(indeksWymiaru.ToString()))
                    drWymiary[indeksWymiaru.ToString()] = elementORDERA.KolumnaWymiar;
                System.Console.WriteLine("wymiaryIndex:  " + indeksWymiaru);
                indeksWymiaru++;
            }
            pivotTable.Rows.Add(drWymiary);
            // wiersze z wartościami wymiarów
            int indeksWiersza = 0;
            // Adds one row per dimension. Element i of each entry holds that dimension's value in
            // combination columns and an empty string elsewhere, so these rows read as stacked
            // headers.
            foreach (string k in ColumnDimentions)
            {
                DataRow dr2 = pivotTable.NewRow();
                dr2["Format"] = "|||";
                foreach (List<wymiarkolumnWartosc> ORDER in order1)
                {
                    dr2[ORDER[0].naglowekPivota.ToString()] = ORDER[indeksWiersza].WartoscWymiar;
                    System.Console.WriteLine("wymiaryIndex:  " + indeksWiersza);
                }
                indeksWiersza++;
                pivotTable.Rows.Add(dr2);
            }
            //  nagłówki kolumn z miarami w kombinacjach
            DataRow dr0 = pivotTable.NewRow();
            // This row shows the field name over each column-field column, the measure over each
            // combination column and Total-<field> over each total column.
            dr0["Format"] = "||||";
            foreach (List<wymiarkolumnWartosc> ORDER in order1)
            {
                dr0[ORDER[0].naglowekPivota.ToString()] = ORDER[0].KolumnaMiara;
            }
            pivotTable.Rows.Add(dr0);

            // Re-sorts the rows by the column fields, primary key first, before writing them. This
            // sort is not wrapped in a try, so an unknown field name throws out of the method.
            int[] order2 = new int[ColumnFields.Count()];

            int m = 0;
            foreach (string i in ColumnFields)
            {
                order2[m] = _preSourceTable.Columns.IndexOf(ColumnFields[m]);
                m++;
            }
            System.Console.WriteLine("Aż tutaj1:" + order2.Count());
            for (int i = order2.Count() - 1; i >= 0; i--)
            {
                list = list.OrderBy(x => x[order2[i]].ToString()).ToList();
            }
            // Writes one output row per source row, with no grouping or summing. A combination
            // column gets the measure only when all of its dimension values match the row, so in
            // the example R1 gets 5 in column 0 and nothing in column 1.
            foreach (DataRow value in list)
            {
                DataRow dr1 = pivotTable.NewRow();
                groupnr++;
                dr1["Format"] = "9999";
                foreach (List<wymiarkolumnWartosc> ORDER in order1)
                {
                    string columnName = ORDER[0].naglowekPivota.ToString();
                    System.Console.WriteLine("to dodanie" + columnName.ToString());
                    if (ORDER[0].KolumnaWymiar != "")
                    {
                        if (ORDER[0].KolumnaWymiar != "")
                        {
                            try
                            {
                                int licznik = 0;
                                foreach (wymiarkolumnWartosc wkw in ORDER)
                                {
                                    // Matching uses the same string form as the combination build,
                                    // with null turned into an empty string.
                                    if ((value.Field<object>(_preSourceTable.Columns.IndexOf(wkw.KolumnaWymiar)) ?? "").ToString() == wkw.WartoscWymiar)
                                    {
                                        licznik++;
                                    }
                                }
                                if (licznik == ORDER.Count())
                                {
                                    // The measure has no null guard, so a null value throws here;
                                    // the catch logs it and the cell stays empty.
                                    string ZwrotkaMiara = value.Field<object>(_preSourceTable.Columns.IndexOf(ORDER[0].KolumnaMiara)).ToString();

                                    dr1[ORDER[0].naglowekPivota.ToString()] = ZwrotkaMiara;
                                    System.Console.WriteLine("tutaj wyjątek: " + ORDER[0].KolumnaMiara);
                                    licznik = 0;
                                }
                            }
                            catch
                            {
                                System.Console.WriteLine("tutaj wyjątek: " + ORDER[0].KolumnaMiara);
                            }
                        }
                        else dr1[ORDER[0].naglowekPivota.ToString()] = 0;
                    }
                    else
                    {
                        // Column-field and total entries read the source column named by their
                        // header, so a total column receives the row's own data-field value. Null
                        // becomes an empty string.
                        string ZwrotkaMiara = (value.Field<object>(_preSourceTable.Columns.IndexOf(columnName)) ?? "").ToString();
                        dr1[ORDER[0].naglowekPivota.ToString()] = ZwrotkaMiara;
                    }
                }
                // If adding the row fails, the failure is logged and the row is left out.
                try
                {
                    pivotTable.Rows.Add(dr1);
                }
                catch { System.Console.WriteLine("tu był wyjatek"); }
            }



            // The finished table, both header lists and the dimension names go to
            // Pivot1.PivotData, and its result is returned as is.
            Pivot1 Pivot1Prekalkulacja = new Pivot1(pivotTable);
            string[] Nagl = NaglKolumny.ToArray();
            foreach (string header in Nagl) System.Console.WriteLine(";;;;;;;;;;;;;;;;;;;;;" + header);
            string[] NaglSubnlg = naglowkiPivotaWszystkie.ToArray();
            return Pivot1Prekalkulacja.PivotData(NaglSubnlg, Nagl, ColumnDimentions);
        }
    }
    public class naglowkiPivota
    {
        public string naglowekPivota { get; set; }
        public string KolumnaMiara { get; set; }
        public string KolumnaWymiar { get; set; }
        public string WartoscWymiar { get; set; }

    }
    /// <summary>
    /// An entry is a list of these, one per dimension. Element 0 also carries the column name and
    /// the measure or label, while later elements hold only a dimension name and value.
    /// </summary>
    public class wymiarkolumnWartosc
    {
        public string naglowekPivota { get; set; }
        public string KolumnaMiara { get; set; }
        public string KolumnaWymiar { get; set; }
        public string WartoscWymiar { get; set; }
        public int KolumnaWymiarIndex { get; set; }
    }
    public class elementSubNag
    {
        public string ColumnSubNag { get; set; }
        public string ColumnSubNagDimentIndex { get; set; }
        public string ColumnSubNagDiment { get; set; }
    }

    public class Extract
    {
        System.Data.DataTable Extract_SourceTable = new DataTable();
        IEnumerable<System.Data.DataRow> Extract_Source = new List<DataRow>();

        /// <summary>
        /// Like prePivot1, keeps the table by reference and reads its DefaultView when ExtractData
        /// runs.
        /// </summary>
        public Extract(DataTable SourceTable)
        {
            Extract_SourceTable = SourceTable;
            Extract_Source = SourceTable.Rows.Cast<DataRow>();
        }

        /// <summary>
        /// Returns Format plus one column per field, with each row tagged "0" and sorted with the
        /// first field as primary key. Nulls become empty strings, and an unknown or repeated field
        /// name throws.
        /// </summary>
        public DataTable ExtractData(string[] ColumnFields, string[] DataField)
        {
            DataTable pivotTable = new DataTable();
            List<DataRow> list = Extract_SourceTable.DefaultView.ToTable().AsEnumerable().ToList();
            int[] order = new int[ColumnFields.Count()];
            int i = 0;
            foreach (string columnField in ColumnFields)
            {
                order[i] = Extract_SourceTable.Columns.IndexOf(ColumnFields[i]);
                i++;
            }
            for (int u = order.Count() - 1; u >= 0; u--) { list = list.OrderBy(x => x[order[u]].ToString()).ToList(); }

            pivotTable.Columns.Add("Format");
            foreach (string colField in ColumnFields) pivotTable.Columns.Add(colField);

            int nagrp = 0;
            foreach (DataRow value in list)
            {
                DataRow dr1 = pivotTable.NewRow();
                nagrp++;
                dr1["Format"] = "0";
                // The reverse order has no effect on the result, since each cell is addressed by
                // column name.
                foreach (string colField in ColumnFields.Reverse())
                {
                    string ZwrotkaMiara = (value.Field<object>(Extract_SourceTable.Columns.IndexOf(colField)) ?? "").ToString();
                    dr1[colField] = ZwrotkaMiara;
                }
                pivotTable.Rows.Add(dr1);
            }
            return pivotTable;
        }
    }
}
