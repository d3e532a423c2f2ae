using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;

namespace Reports
{
    /// <summary>
    /// Builds a pivot DataTable from the source rows. Fixed fields come first, then one column per
    /// dimension combination and measure, then one total column per measure.
    /// </summary>
    public class PreChartTable
    {
        DataTable _preSourceTable = new DataTable();
        IEnumerable<DataRow> _preSource = new List<DataRow>();

        public PreChartTable(DataTable SourceTable)
        {
            _preSourceTable = SourceTable;
            _preSource = SourceTable.Rows.Cast<DataRow>();
        }


        /// <summary>
        /// ColumnFields are the fixed columns, DataField the measures, and ColumnDimentions the
        /// dimensions. All of them are matched by column name in the source table.
        /// </summary>
        public DataTable PreChartTableData(string[] ColumnFields,  string[] DataField, string[] ColumnDimentions)
        {
            DataTable targetRecordForGrid = new DataTable();

            //lista ze zaznaczonych kolumn

            var sourceCopy = _preSourceTable.DefaultView.ToTable();
            // The sorts below work on this copy of the rows, so the order of the source table is
            // left as it is.
            var sourceRows = sourceCopy.AsEnumerable().ToList();
            
            //Szukanie indexów na podstawie nazwy kolumny zostanie dodane do tablicy
            int[] order = new int[ColumnDimentions.Count()];
            int incOrder = 0;

            foreach (string ColumnDimention in ColumnDimentions)
            {
                
                //dla wszystkich indexów znajdź kolumnę z nazwą z tablicy Items
                order[incOrder] = _preSourceTable.Columns.IndexOf(ColumnDimentions[incOrder]);

                incOrder++;
            }

            

            //Działa na indeksie listy wymiarów, używane jest do niej porzednik wiersza.
            //word it! dla wszystkich wymiarów
            //Mając pewną ilość wymiarów, robie pętlę która sortuje i potem ustawia od najniższego do największego wymiaru
            //w dinamicznej pierwedowności (to co jest najważniejsze to wymiar ostatni, potem na specjalnie szczególnię wartość na atr)
            //
            try
            {
                // LINQ orderby is a stable sort, so sorting by the last dimension first and the
                // first dimension last leaves the first dimension as the primary key. For example,
                // dimensions Year then Region give rows ordered by Year, and by Region within each
                // Year.
                for (int i = ColumnDimentions.Count() - 1; i >= 0; i--)
                {
                    
                    sourceRows = (from c in sourceRows
                             orderby c[order[i]]
                             select c).ToList();


                }
            }
            catch
            {
                
                // If the dimension values cannot be compared with each other, a message is shown.
                // The method then carries on with whatever order the list had when the sort
                // failed.
                MessageBox.Show("Order by- Continue");
            }
            
            
            
            //i tutaj formatuj target recor

            ///Teraz formatowanie wyjściowej tabeli
            ///


            //Tworzę wymiar klucz oraz dostosowuję szerokość kolumn. Tu pierwszy wymiar i pierwsza miara to nowa kolumna.
            targetRecordForGrid.Columns.Add("Format");

            var formatRow = targetRecordForGrid.NewRow();

            formatRow["Format"] = "Format";

            //lista zmiennych liczbowych odpowiadających za szerokość kolumn wymiarów swerów.
            List<List<ChartwymiarkolumnWartosc>> prekombinacjawymiarow = new List<List<ChartwymiarkolumnWartosc>>();
            List<List<ChartwymiarkolumnWartosc>> prekombinacjawymiarowSecond = new List<List<ChartwymiarkolumnWartosc>>();

            List<string> allColumnHeaders = new List<string>();
            List<string> valueHeaders = new List<string>();

            
            //zczytuj wymiary;
            foreach (string ColumnField in ColumnFields)
            {
                List<ChartwymiarkolumnWartosc> Wymiarowelista = new List<ChartwymiarkolumnWartosc>();


                foreach (string ColumnDimention in ColumnDimentions)
                {
                    ChartwymiarkolumnWartosc dym = new ChartwymiarkolumnWartosc();

                    
                    dym.naglowekPivota = ColumnField;

                    dym.KolumnaMiara = ColumnField;
                    dym.KolumnaWymiar = "";
                    dym.WartoscWymiar = "";
                    dym.KolumnaWymiarIndex = 0;
                    Wymiarowelista.Add(dym);
                    

                }
                prekombinacjawymiarow.Add(Wymiarowelista);
                Console.WriteLine("milego------------------------------------------------------------------");
            }


            //tworzenie kolumn wszystkich    



            foreach (DataRow sourceRow in sourceRows)
            {
                


              

                List<ChartwymiarkolumnWartosc> Wymiarowelista2 = new List<ChartwymiarkolumnWartosc>(ColumnDimentions.Count());
                int w = 0;
                
                foreach (string ColumnDimention in ColumnDimentions)
                {

                   
                    //tutaj cały dym idzie do pierwszego wiersza całej tabeli
                    ChartwymiarkolumnWartosc dym2 = new ChartwymiarkolumnWartosc();

                    dym2.KolumnaMiara = "null";
                    dym2.KolumnaWymiar = ColumnDimention;

                    dym2.WartoscWymiar = sourceRow[ColumnDimention].ToString();

                    
                    Wymiarowelista2.Add(dym2);
                    

                }

                // A new dimension combination is recorded only when it differs from the last
                // recorded one. This gives each distinct combination exactly once only because the
                // earlier sort puts equal combinations next to each other.
                if (prekombinacjawymiarowSecond.Count() != 0)
                    {

                        foreach(ChartwymiarkolumnWartosc previousElement in prekombinacjawymiarowSecond.Last())
                        {

                            // Positions in both lists match because both are built in
                            // ColumnDimentions order. Any differing dimension value sets w to 1.
                            if (Wymiarowelista2[prekombinacjawymiarowSecond.Last().IndexOf(previousElement) ].WartoscWymiar != prekombinacjawymiarowSecond.Last()[prekombinacjawymiarowSecond.Last().IndexOf(previousElement)].WartoscWymiar)
                            {

                                w = 1;
                            }

                            Console.WriteLine("test: " + w + " sublist :" + Wymiarowelista2[prekombinacjawymiarowSecond.Last().IndexOf(previousElement)].WartoscWymiar + " prekombinacjawymiarow.Last: " + prekombinacjawymiarowSecond.Last()[prekombinacjawymiarowSecond.Last().IndexOf(previousElement)].WartoscWymiar);


                        }



                        if (w == 1)
                        {
                            prekombinacjawymiarowSecond.Add(Wymiarowelista2);

                            // The flag is reset only after a combination is added, so it never
                            // carries over to the next row.
                            w = 0;
                        }
                    

                }
                    else
                    {
                    

                        prekombinacjawymiarowSecond.Add(Wymiarowelista2);
                    }


            }




            //czy łączenie relacji +sumy cziarkowej tu działa?

            //cokolwiek nie liczę wynik jest złudny / tylko widok a dane to 1 element z danymi    :/
            foreach (List<ChartwymiarkolumnWartosc> prekombinacjasumowa in prekombinacjawymiarowSecond)
            {
                foreach (string DataFielter in DataField)
                {
              

                    //tutaj cały dym idzie do pierwszego wiersza całej tabeli
                    List<ChartwymiarkolumnWartosc> prekombinacjasumowaSecond = new List<ChartwymiarkolumnWartosc>(ColumnDimentions.Count());

                    foreach (ChartwymiarkolumnWartosc itemprekombinacjasumowaSecond in prekombinacjasumowa)
                    {
                        ChartwymiarkolumnWartosc dym2 = new ChartwymiarkolumnWartosc();

                        dym2.KolumnaMiara = itemprekombinacjasumowaSecond.KolumnaMiara;
                        dym2.KolumnaWymiar = itemprekombinacjasumowaSecond.KolumnaWymiar;

                        dym2.WartoscWymiar = itemprekombinacjasumowaSecond.WartoscWymiar;


                        prekombinacjasumowaSecond.Add(dym2);


                    }

                    // Each combination gets one copied list per measure, so that setting the
                    // measure on the copy leaves the shared combination untouched. With 3
                    // combinations and 2 measures this adds 6 lists.
                    prekombinacjawymiarow.Add(prekombinacjasumowaSecond);


                    // Only the first element carries the measure; the later columns and rows read
                    // the measure from index 0.
                    prekombinacjawymiarow.Last()[0].KolumnaMiara = DataFielter;



                }


                Console.WriteLine("TTTTTTTTTTTTTTTT" + prekombinacjawymiarow.Last()[0].KolumnaMiara + "pacz sie tu");

              

            }



           

            // Total columns for each measure are appended after all combination columns.
            foreach (string DataFielter in DataField)
            {
                List<ChartwymiarkolumnWartosc> ListDataField = new List<ChartwymiarkolumnWartosc>();

                foreach (string ColumnDimention in ColumnDimentions)
                {
                    ChartwymiarkolumnWartosc dym = new ChartwymiarkolumnWartosc();
                    dym.naglowekPivota = DataFielter;
                    dym.KolumnaMiara = "Total-" + DataFielter;
                    dym.KolumnaWymiar = "";
                    dym.WartoscWymiar = "";
                    dym.KolumnaWymiarIndex = 0;
                    ListDataField.Add(dym);


                }
                prekombinacjawymiarow.Add(ListDataField);
                Console.WriteLine("milego------------------------------------------------------------------");

            }

            //multi o kolumny wymiaru Format



            allColumnHeaders.Add("Format");


            int KolumnaGrupujaca = 0;


            //nakładanie tytułów. from liczba_wymiarów to 1. czyli idę od startu 
            //ważne to też określenie typu (i,BigInt,Int) oraz formatu. ewentualna lista_typow ... 
           
                
            foreach (List<ChartwymiarkolumnWartosc> prekombinacja in prekombinacjawymiarow)
            {

            
                // Only combination lists have a dimension name at index 0. They get the running
                // numeric headers "0", "1", "2" and so on, while fixed fields and totals keep
                // their field or measure name as the header.
                if (prekombinacja[0].KolumnaWymiar!="")
                {


                    prekombinacja[0].naglowekPivota = KolumnaGrupujaca.ToString();
                    valueHeaders.Add(prekombinacja[0].naglowekPivota.ToString());
                    KolumnaGrupujaca++;
                }

                //nagłówki są trzeci wiersz zaraz pod wierszem wymiarów
                //na każdy wiersz 2 elementy: nazwa dataSetu na podstawie inf. 
                //nazwa za progresu poprzednich wyników pętli. 
                targetRecordForGrid.Columns.Add(prekombinacja[0].naglowekPivota.ToString());
                allColumnHeaders.Add(prekombinacja[0].naglowekPivota.ToString());





                

            }//koniec nakładania tytułów



           


            // After the numeric grouping headers, the first-row list ends with the measure names.
            valueHeaders.AddRange(DataField);


            foreach(List<ChartwymiarkolumnWartosc> combination in prekombinacjawymiarowSecond)
            {
                Console.WriteLine("prekombinuuuuuuuuu" + combination[0].naglowekPivota + "fff" + combination[0].KolumnaMiara);

            }

            Console.WriteLine(" elementy wymiarów tutaj powinno");

            //to wiersz zawierający wymiary,ważne aby w miarach zaczynały się wszystkie wiernie od danego wymiaru.
            int wymiar = 0;
            var dimensionNamesRow = targetRecordForGrid.NewRow();
            dimensionNamesRow["Format"] = "|||";

            // This reads the first combination list, which comes right after the
            // ColumnFields.Count() fixed-field lists. Column "i" receives the name of the i-th
            // dimension, where there is such a column.
            foreach (ChartwymiarkolumnWartosc prekombinacja in prekombinacjawymiarow[ColumnFields.Count()])
            {
                if (targetRecordForGrid.Columns.Contains(wymiar.ToString()))
                    dimensionNamesRow[wymiar.ToString()] = prekombinacja.KolumnaWymiar;

                Console.WriteLine("wymiaryIndex:  " + wymiar.ToString());
                wymiar++;
            }

            
            targetRecordForGrid.Rows.Add(dimensionNamesRow);

            //to wiersze zawierające wymiary dalsze wartości. 

            var wymiaryIndex = 0;
            // One header row is added per dimension. In each column it holds the value of that
            // dimension, or an empty string for fixed and total columns.
            foreach (string ColumnDimention in ColumnDimentions)
            {
                var dimensionValuesRow = targetRecordForGrid.NewRow();
                dimensionValuesRow["Format"] = "|||";

                foreach (List<ChartwymiarkolumnWartosc> prekombinacja in prekombinacjawymiarow)
                {
                    dimensionValuesRow[prekombinacja[0].naglowekPivota.ToString()] = prekombinacja[wymiaryIndex].WartoscWymiar;
                    

                    Console.WriteLine("wymiaryIndex:  " + wymiaryIndex.ToString());
                }

                wymiaryIndex++;
                targetRecordForGrid.Rows.Add(dimensionValuesRow);
            }
            
          

            



            //NAGŁÓWKI


            var measuresRow = targetRecordForGrid.NewRow();
            measuresRow["Format"] = "||||";

            // This row names the measure of every column: the field name, the measure name, or
            // "Total-" plus the measure name.
            foreach (List<ChartwymiarkolumnWartosc> prekombinacja in prekombinacjawymiarow)
            {
                  measuresRow[prekombinacja[0].naglowekPivota.ToString()] = prekombinacja[0].KolumnaMiara;
            }




            targetRecordForGrid.Rows.Add(measuresRow);

            //NAGłÓWKI////////////////////////

            int[] orderFile = new int[ColumnFields.Count()];

           

            int orderFileAddIndex = 0;
            foreach (string ColumnField in ColumnFields)
            {
                //odszukanie indexów wykorzystywanyh kolumny i dodanie ich do odpowiedniej tablicy
                orderFile[orderFileAddIndex] = _preSourceTable.Columns.IndexOf(ColumnFields[orderFileAddIndex]);

                orderFileAddIndex++;
            }





            //pierwszy element sortowania jest najstarszy (na wyżej tj. ustawiony) kolejny po lewej to miara najważniejsza
            int index2 = 0;

            Console.WriteLine("Aż tutaj1:" + order.Count().ToString());

            //poniżej działa odwrotnie 
            for (int i = orderFile.Count() - 1; i >= 0; i--)
            {

                sourceRows = (from c in sourceRows
                         orderby c[orderFile[i]]
                         select c).ToList();

            }
           




            //tutaj dodaję dane, a właściwie wiersze z odpowiednimi danymi, odwołanie w kolumnie do nazwy hierarchicznej miary (q_0,q_1,q_2)
            foreach (DataRow preChartRow in sourceRows)
            {
                var chart1row = targetRecordForGrid.NewRow();

                index2++;
               
                
                // The "Format" column tags each row kind: "|||" for dimension rows, "||||" for the
                // header row, and "9999" for data rows.
                chart1row["Format"] = "9999";

                foreach (List<ChartwymiarkolumnWartosc> kombination in prekombinacjawymiarow)
                {
                   
                    //kombination[1].KolumnaMiara.ToString() - to jest nazwa pierszej kolumny, wygodniej właśnie naglowekPivota
                    //iteracji pustych będzie tyle iloma pierwszymi wymiarami
                    //pozostałe wartości wymiarów/danych określane jest po repleksji właściwoego wymiaru wraz z danymi
                    String prezentacja = kombination[0].naglowekPivota.ToString();

                    Console.WriteLine("to dodanie" + prezentacja.ToString());

                    //jeżeli wartościami wymiarów prawda ustawiaj wartości po ukośniku
                    if (kombination[0].KolumnaWymiar != "")
                    {

                        if (kombination[0].KolumnaWymiar != "")
                        {

                            try
                            {
                                int k = 0;

                                foreach (ChartwymiarkolumnWartosc element in kombination)
                                    {

                                        // Values are compared as strings, the same form that was
                                        // stored in WartoscWymiar.
                                        if (preChartRow.Field<Object>(_preSourceTable.Columns.IndexOf(element.KolumnaWymiar)).ToString() == element.WartoscWymiar)
                                        {
                                            k++;
                                        }

                                    }

                                    if (k == kombination.Count())
                                    {
                                        //przy true wypisuj
                                        //prze false nie wypisuj


                                        String measureValue = preChartRow.Field<Object>(_preSourceTable.Columns.IndexOf(kombination[0].KolumnaMiara)).ToString();

                                        chart1row[kombination[0].naglowekPivota.ToString()] = measureValue;
                                    

                                        Console.WriteLine("tutaj wyjątek: " + kombination[0].KolumnaMiara);

                                    // The counter is cleared only after a full match. When there
                                    // is no match it is re-created for the next combination,
                                    // because it is declared inside the try block.
                                    k = 0;

                                }

                            }
                            catch
                            {
                                // A failing lookup or conversion skips only this cell; the row is
                                // still added.
                                Console.WriteLine("tutaj wyjątek: " + kombination[0].KolumnaMiara);
                            }

                        }
                        else
                        {


                            chart1row[kombination[0].naglowekPivota.ToString()] = "0";    
                        }
                    }
                    //jeżeli niczym nie są, dodaj do sierwszych kolumn, normalnie
                    else
                    {
                        // Fixed-field and total columns copy the source column whose name is the
                        // header. For total columns the header is the measure name.
                        String measureValue = preChartRow.Field<Object>(_preSourceTable.Columns.IndexOf(prezentacja)).ToString();

                        chart1row[kombination[0].naglowekPivota.ToString()] = measureValue;
                    }


                }
                
                try
                {
                    // A row that the table rejects is skipped, and the remaining rows are still
                    // added.
                    targetRecordForGrid.Rows.Add(chart1row);
                }
                catch
                {
                    Console.WriteLine("tu był wyjatek");
                }


            }

            // The pivoted table goes on to ChartTable together with the header names, the fixed
            // and measure names, and the dimension names.
            ChartTable chartTable = new ChartTable(targetRecordForGrid);

            var valueHeadersArray = valueHeaders.ToArray();


            foreach (string header in valueHeadersArray)
            {
                Console.WriteLine(";;;;;;;;;;;;;;;;;;;;;" + header);
            
            }


            var allColumnHeadersArray = allColumnHeaders.ToArray();

            return chartTable.ChartTableData(allColumnHeadersArray, valueHeadersArray, ColumnDimentions);
        }



    }
}
