/*
 * Draws the chart view of the current report. SchowChart loads a table into the dglista grid,
 * finds the value ranges, turns the precision fields into pixel scales, and draws a line, column
 * or pie chart with a legend. The path depends on whether Wymiary1 has items. If it does,
 * PreChartTable shapes _dt: rows 1 and 2 name the columns and data starts at row 3. If not, Report
 * shapes it, data starts at row 0, and Values1 names the series. In both paths column 1 holds X,
 * each later column holds one series, and the last row is not plotted.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using System.ComponentModel;
using System.Data.Entity;


namespace Reports
{
    /// <summary>
    ///     User Interface logic
    /// </summary>
    public partial class MainWindow : Window, INotifyPropertyChanged
    {
        /// <summary>
        /// Rebuilds every chart element from scratch on each call. It reads the list boxes
        /// Attributes1, Values1 and Wymiary1 and the controls precisionX, precisionY,
        /// XaxeIsNumeric, SeriesforTotal and ChartType. It uses _dt, currentReport and DataBrushes
        /// from the window and writes dv and DataPoints back. Anything thrown before the try, such
        /// as reading currentReport's name, reaches the caller. Anything thrown inside the try is
        /// shown in a message box, and the canvases keep whatever had been drawn before the
        /// failure.
        /// </summary>
        private void SchowChart()
        {
            
            // The chart tab is shown and selected first, because the line and column charts appear
            // on it. The pie branch later hides this tab again and selects the pie tab instead.
            Chart1.Visibility = Visibility.Visible;
            Chart1.IsSelected = true;

            ChartProperties.Visibility = Visibility.Visible;

            // canGraph holds the axes, ticks, series lines, bars and title, and canLabeling holds
            // the legend. Both are emptied on every call so nothing from the previous chart
            // remains. UpdateLayout runs a layout pass on each emptied canvas at once.
            canGraph.Children.Clear();
            canGraph.UpdateLayout();
            // The point marker and its label went with the cleared canvas, so the next click
            // makes them anew, and only the series drawn now can be found under the mouse.
            DataEllipse = null;
            DataLabel = null;
            // Array.Clear sets every slot of DataPoints to null but keeps its length. A slot stays
            // null whenever fewer series are drawn than DataPoints can hold, or when a column or
            // pie chart is drawn, since only the line chart fills it.
            Array.Clear(DataPoints, 0, DataPoints.Length);

            canLabeling.Children.Clear();
            canLabeling.UpdateLayout();
            
            {
                //get Attributes and Values for X and Y-axes

                expander.IsExpanded = false;

                // currentReport is read here, before the try. If it is null, the exception leaves
                // the method instead of reaching the message box at the end.
                LabelNameOfReport.Content = currentReport.ReportName;

                // Each list box item is cast to string, so the lists must hold strings only. A
                // cast failure here is also outside the try. ListA carries the attribute names
                // into PreChartTable or Report.
                string[] ListA = Attributes1.Items.Cast<string>().ToArray();


                string[] ValY = Values1.Items.Cast<string>().ToArray();


                // ListV holds the same names as ValY in a separate array. ListV supplies counts of
                // value columns in the path with Wymiary1 items. ValY names the series in the path
                // without them.
                string[] ListV = ValY.ToArray();


                // return selected Dimensions           
                string[] ListD = Wymiary1.Items.Cast<string>().ToArray();


                try
                {
                   
                    // Only the count of Wymiary1 items picks the path. ListA and ListV may be
                    // empty in either one, and then the tables built from them decide how many
                    // columns there are to draw.
                    if (ListD.Count() > 0)
                    {
                        //get Dataset
                        PreChartTable preChart = new PreChartTable(_dt);
                        // dv is a window field. It is replaced here and bound to the grid, so the
                        // grid and the chart show the same view. The table is read by position
                        // below: column 0 is never read, column 1 is X, rows 1 and 2 give each
                        // column's series name, and rows 3 to Count - 2 are data.
                        dv = preChart.PreChartTableData(ListA, ListV, ListD).DefaultView;
                        string forFilter = "|";
                        string rowFilter;


                        // filter for format colum when totals selected
                        if (forFilter.Replace("|,", "") != "|")
                        {
                            rowFilter = "Format not in(" + forFilter.Replace("|,", "") + ")";
                        }
                        else
                            rowFilter = "1=1";
                        // The filter applies to the view. The grid and the row list taken from
                        // dv.ToTable() below therefore see the same rows.
                        dv.RowFilter = rowFilter;
                        dglista.ItemsSource = dv;
                        dglista.UpdateLayout();
                        // Column 0 is hidden in the grid. The chart code does not read it either:
                        // it uses column 1 for X and the columns from 2 onward for values and
                        // headers.
                        if (dglista.Columns.Count > 0)
                        {
                            dglista.Columns[0].Visibility = Visibility.Hidden;
                        }
                        //converting to list
                        List<DataRow> RowListChart = dv.ToTable().AsEnumerable().ToList();
                        // These four bounds go to PrepareTransformations, together with the
                        // anchors below, after the series are drawn. Series points, bars and pink
                        // zero lines are placed in canvas pixels directly. Axis segments and ticks
                        // are passed through WtoD.
                        double dxmin = -20;
                        double dxmax = canGraph.Width;
                        double dymin = -20;
                        double dymax = canGraph.Height;


                        double dx = 20;

                        // sx and sy are pixels per data unit. A precision field gives how many
                        // units one 20 px step stands for. With precisionX 5, sx = 20 / 5 = 4, so
                        // X = 10 lies 40 px right of the Y axis. Text that is not a number throws
                        // FormatException, which the catch shows. A value of 0 makes the scale
                        // infinite in double arithmetic.
                        double sx = dx / Convert.ToDouble(precisionX.Text);
                        double sy = 20 / Convert.ToDouble(precisionY.Text);
                        // These anchors are the plot frame in canvas pixels. The Y axis stands at
                        // xanchorl + 40 = 80, the plot runs to xanchorr (40 px short of the right
                        // edge), and the X axis lies on yanchort (80 px above the bottom). Canvas
                        // y grows downward, so values are drawn upward from yanchort. For a 680 by
                        // 480 canvas, the plot spans x 80 to 640 and the X axis is at y 400.
                        double xanchorl = 40;
                        double xanchorr = canGraph.Width - 40;
                        double yanchorb = 40;
                        double yanchort = canGraph.Height - 80;
                       

                        // li sizes seriesList so that li - 3 series are drawn later. A table with
                        // C columns has C - 2 value columns. With SeriesforTotal checked, li - 3 =
                        // C - 2, so every value column is drawn. Unchecked, the last ListV.Count()
                        // columns are left out. Example: C = 8 with two value names gives li = 9
                        // and 6 series when checked, or li = 7 and 4 series when not.
                        int li;
                        if (SeriesforTotal.IsChecked == true)
                        {
                            li = dv.ToTable().Columns.Count + 1;
                        }
                        else
                        {
                            li = dv.ToTable().Columns.Count + 1 - ListV.Count();
                        }
                        List<seriesLine>[] seriesList = new List<seriesLine>[li];

                        // RowListChart, the filtered view as a list, is read by position. Each
                        // range starts from the first data row, row 3: its X if column 1 parses as
                        // a number, else 0, and its first value cell for Y. The scan below only
                        // widens these ranges. A table with fewer than four rows makes
                        // RowListChart[3] throw, which ends in the message box.
                        double ValueXmax;
                        if (!(double.TryParse(RowListChart[3][1].ToString(), out ValueXmax)))
                            ValueXmax = 0;
                        double ValueYmax = Convert.ToDouble(RowListChart[3][2]);

                        double ValueXmin;
                        if (!(double.TryParse(RowListChart[3][1].ToString(), out ValueXmin)))
                            ValueXmin = 0;
                        double ValueYmin = Convert.ToDouble(RowListChart[3][2]);

                        // ValueXisNumeric is overwritten for every cell the loops visit. After
                        // them it reflects only the X of the last data row processed, and that
                        // single flag picks numeric or category layout for every series and for
                        // the X ticks.
                        bool ValueXisNumeric = true;
                        string labelXMin = "";

                        // Scans the data rows 3 to Count - 2 for the Y range. For each row it
                        // reads columns 2 up to, but not including, the last ListV.Count()
                        // columns. Each value cell also rechecks that row's X. A parsing X with
                        // XaxeIsNumeric checked widens the X range. Otherwise the X range is set
                        // to run from 0 to the number of data rows.
                        foreach (DataRow item in RowListChart)
                        {
                            int ii = 0;
                            foreach (var item2 in item.ItemArray)
                            {
                                if (ii > 1 && ii < ((item.ItemArray).Count() - ListV.Count()) && (RowListChart.IndexOf(item) < RowListChart.Count() - 1) && (RowListChart.IndexOf(item) > 2))
                                {
                                    double ValueX;
                                    ValueXisNumeric = double.TryParse(RowListChart[RowListChart.IndexOf(item)][1].ToString(), out ValueX);

                                    if ((XaxeIsNumeric.IsChecked == true) && ValueXisNumeric)
                                    {
                                        if (ValueX > ValueXmax)
                                        {
                                            ValueXmax = ValueX;
                                        }
                                        if (ValueX < ValueXmin)
                                        {
                                            ValueXmin = ValueX;
                                        }
                                    }
                                    else
                                    {
                                        // In category mode the X positions are row counters 0, 1,
                                        // 2 and so on. Rows.Count - 4 removes the three header
                                        // rows and the trailing row, leaving the number of data
                                        // rows. Example: 10 rows give 6 data rows numbered 0 to 5
                                        // and ValueXmax 6.
                                        ValueXmax = dv.ToTable().Rows.Count - 4;
                                        ValueXmin = 0;
                                    }

                                    if (Convert.ToDouble(item2) > ValueYmax)
                                    {
                                        ValueYmax = Convert.ToDouble(item2);
                                    }
                                    if (Convert.ToDouble(item2) < ValueYmin)
                                    {
                                        ValueYmin = Convert.ToDouble(item2);
                                    }
                                }
                                ii += 1;
                            }
                        }


                        // Writes the scale, the X range and ratios derived from them to the
                        // console as a trace. Nothing below reads this output.
                        Console.WriteLine(dx.ToString() + " scale x    "
                       + sx + "---05032017 --dxmax-" + xanchorr
                       + "--maxValueX--" + ValueXmax + "----" + ValueXmin + "----"
                       + (ValueXmax - ValueXmin) / xanchorr + "----" + Math.Round((ValueXmax - ValueXmin) / xanchorr, 1) + "-----" + Math.Ceiling(xanchorr / (ValueXmax - ValueXmin)));

                        Point pointw = DtoW(new Point(0, 0));
                        Point points = DtoW(new Point(5, 5));
                        double widthInWindowCoordinates = points.X - pointw.X;
                        double heightInWindowCoordinates = points.Y - pointw.Y;
                        // lineGeometry collects the X axis, every tick mark and the Y axis, each
                        // end passed through WtoD. A single black Path shows the whole group.
                        GeometryGroup lineGeometry = new GeometryGroup();
                        //X axe
                        pointw = new Point(xanchorl + 40, yanchort);
                        // The X axis runs along yanchort from the Y axis at x 80 to xanchorr. The
                        // 40 px between xanchorl and the Y axis are left for the right-aligned Y
                        // labels.
                        points = new Point(xanchorr, yanchort);
                        lineGeometry.Children.Add(
                            new LineGeometry(WtoD(pointw), WtoD(points)));




                        // The three exact strings "Line chart", "Column chart" and "Pie chart"
                        // choose the drawing. Any other ChartType draws no series, but the axes,
                        // ticks and title below are still added. Line chart: each value column
                        // becomes a list of points. Each list becomes a Polyline, with a legend
                        // entry in canLabeling and, in category mode, labels under the axis.
                        if (ChartType == "Line chart")
                        {
                            Chart1.Visibility = Visibility.Visible;
                            PieChart.Visibility = Visibility.Hidden;
                            // m numbers the data rows from 0 and is the point's X in category
                            // mode. It only advances on rows 3 and later, so the first data row
                            // gets 0.
                            int d = 0;
                            int m = 0;

                            double ValueX;

                            foreach (var item in RowListChart)
                            {

                                int i = 0;
                                int e = 0;
                                foreach (var item2 in item.ItemArray)
                                {
                                    // Only value cells become points: columns 2 on, in data rows 3
                                    // to Count - 2. e counts those cells, so column 2 feeds series
                                    // 0, column 3 feeds series 1, and so on across each row.
                                    if (i > 1 && (RowListChart.IndexOf(item) < RowListChart.Count() - 1) && (RowListChart.IndexOf(item) > 2))
                                    {

                                        ValueXisNumeric = double.TryParse(RowListChart[RowListChart.IndexOf(item)][1].ToString(), out ValueX);
                                        Console.WriteLine("13042017 ValueXisNumeric" + ValueXisNumeric.ToString() + "RowListChart.IndexOf(item) " + RowListChart.IndexOf(item).ToString() + "ValueX-" + ValueX.ToString());

                                        // In category mode, or when this row's X does not parse as
                                        // a number, the point's X is the row counter m. Rows are
                                        // then spaced evenly, whatever column 1 holds.
                                        if ((XaxeIsNumeric.IsChecked == false) || !ValueXisNumeric)
                                        {
                                            ValueX = m;
                                        }

                                        // Cells whose series index is past seriesList are skipped
                                        // but still advance e. The list for each series is created
                                        // on row 3, the first data row. Every later row appends to
                                        // it, so each series gets one point per data row, in row
                                        // order.
                                        if ((e >= 0) && (e < seriesList.Length))
                                        {
                                            if (RowListChart.IndexOf(item) == 3)
                                            {
                                                seriesList[e] = new List<seriesLine>();
                                            }

                                            // Each point keeps its X, the cell value as Y, and the
                                            // series name joined from header rows 1 and 2 of that
                                            // column with a space. It also keeps this row's column
                                            // 1 text. The legend later shows the series name
                                            // through getLabelValue, and category labels use
                                            // getLabelX.
                                            seriesList[e].Add(new seriesLine(ValueX, Convert.ToDouble(item2), RowListChart[1][i].ToString() + " " + RowListChart[2][i].ToString(), item[1].ToString()));

                                            Console.WriteLine(e.ToString() + "@@@@@@@ 16042017 @@@@@@@@==" + ValueX.ToString() + "  -- " + Convert.ToDouble(item2).ToString() + "RowListChart[1][i]  " + RowListChart[1][i].ToString() + "RowListChart[2][i] " + RowListChart[2][i].ToString() + "item[1] " + item[1].ToString());

                                            labelXMin = RowListChart[1][i].ToString();

                                        }
                                        e++;
                                    }
                                    i++;
                                }


                                // m advances once per data row, after all cells of the row are
                                // placed, so every series of one row shares the same category X.
                                if (RowListChart.IndexOf(item) > 2)
                                {
                                    m++;
                                }

                            }

                            // Draws seriesList.Count() - 3 series, the li - 3 counted above. A
                            // series slot in that range with no list, as when the table has no
                            // data rows, makes the foreach throw into the catch.
                            for (int ser = 0; ser < seriesList.Count() - 3; ser++)
                            {
                                PointCollection col = new PointCollection();
                                // Numeric layout: x = X·sx + 80, shifted right by -ValueXmin·sx
                                // when the range reaches below zero, so the smallest X lands on
                                // the Y axis. Example: sx 4 and ValueXmin -10 put X = -10 at -40 +
                                // 80 + 40 = 80, and X = 0 at 120.
                                if (ValueXisNumeric && (XaxeIsNumeric.IsChecked == true))
                                {
                                    foreach (var seria in seriesList[ser])
                                    {
                                        double x;
                                        double y;
                                        if (ValueXmin < 0)
                                        {
                                            x = (seria.getX() * sx) + xanchorl + 40 - sx * (ValueXmin);
                                        }
                                        else
                                        { x = (seria.getX() * sx) + xanchorl + 40; }
                                        // y = yanchort - Y·sy, raised by -ValueYmin·sy when the
                                        // range reaches below zero, so the smallest Y lands on the
                                        // X axis. With yanchort 400, sy 2 and no negatives, Y = 50
                                        // gives y 300. With ValueYmin -20, Y = -20 gives 400 + 40
                                        // - 40 = 400.
                                        if (ValueYmin < 0)
                                        {
                                            y = yanchort - (seria.getY() * sy) + sy * (ValueYmin);
                                        }
                                        else
                                        {
                                            y = yanchort - (seria.getY() * sy);
                                        }
                                        col.Add(new Point(x, y));
                                        // A series' legend entry is drawn while its second point
                                        // is placed, so a series with a single point gets none.
                                        // Entry ser is a line in the series brush at y = ser·10,
                                        // running from x 5 to 20 px short of canLabeling's right
                                        // edge. The series name is written, left aligned, just
                                        // after it.
                                        if (seriesList[ser].IndexOf(seria) == 1)
                                        {
                                            Line linePreData = new Line();
                                            linePreData.Visibility = Visibility.Visible;
                                            linePreData.StrokeThickness = 2;

                                            linePreData.Stroke = DataBrushes[ser];
                                            linePreData.X1 = 5;
                                            linePreData.Y1 = ser * 10;
                                            linePreData.X2 = canLabeling.Width - 20;
                                            linePreData.Y2 = ser * 10;
                                            canLabeling.Children.Add(linePreData);

                                            DrawText(canLabeling, seria.getLabelValue().ToString(), new Point(canLabeling.Width - 20, ser * 10), 0, 11, HorizontalAlignment.Left, VerticalAlignment.Center);
                                        }


                                    }
                                }
                                else
                                {
                                    foreach (var seria in seriesList[ser])
                                    {
                                        // Category labels and tick marks are drawn from the first
                                        // series, as in the non-dimension branch.
                                        if (ser == 0)
                                        {
                                            // Category position: x = X·(sx / 20)·(xanchorr - 80) /
                                            // ValueXmax + 80, where sx / 20 equals 1 / precisionX.
                                            // With precisionX 1, a 560 px plot and 7 data rows,
                                            // each row gets 80 px: row 3 sits at 320 and row 6 at
                                            // 560. The label is written at yanchort - 5 with a -45
                                            // degree angle, and a 5 px tick goes into
                                            // lineGeometry.
                                            DrawText(canGraph, seria.getLabelX().ToString(),
                                            new Point(((seria.getX()) * sx / 20 * ((xanchorr) - (xanchorl) - 40) / ValueXmax) + xanchorl + 40, yanchort - 5),
                                            -45, 11, HorizontalAlignment.Center, VerticalAlignment.Top);

                                            var a = new Point(
                                                (((seria.getX()) * sx / 20 * (xanchorr - (xanchorl) - 40) / ValueXmax) + xanchorl + 40),
                                                ((yanchort) - 5));
                                            var b = new Point(
                                                (((seria.getX()) * sx / 20 * (xanchorr - (xanchorl) - 40) / ValueXmax) + xanchorl + 40),
                                                (yanchort));
                                            lineGeometry.Children.Add(
                                               new LineGeometry(WtoD(a), WtoD(b)));


                                        }

                                        // Same legend rule as the numeric layout: one entry per
                                        // series, made at its second point, at y = ser·10.
                                        if (seriesList[ser].IndexOf(seria) == 1)
                                        {
                                            Line linePreData = new Line();
                                            linePreData.Visibility = Visibility.Visible;
                                            linePreData.StrokeThickness = 2;

                                            linePreData.Stroke = DataBrushes[ser];
                                            linePreData.X1 = 5;
                                            linePreData.Y1 = ser * 10;
                                            linePreData.X2 = canLabeling.Width - 20;
                                            linePreData.Y2 = ser * 10;
                                            canLabeling.Children.Add(linePreData);

                                            DrawText(canLabeling, seria.getLabelValue().ToString(), new Point(canLabeling.Width - 20, ser * 10), 0, 11, HorizontalAlignment.Left, VerticalAlignment.Center);
                                        }

                                        double x;
                                        double y;
                                        Console.WriteLine("2017-04-08-v" + ser + "--X-" + seria.getX() + "y" + seria.getY() + " labelX " + seria.getLabelX() + " value " + seria.getLabelValue());
                                        // The point takes the same x as its category label, so
                                        // lines join the label positions. When ValueXmin is below
                                        // zero, the numeric formula with its shift is used
                                        // instead.
                                        if (ValueXmin < 0)
                                        {
                                            x = (seria.getX() * sx) + xanchorl + 40 - sx * (ValueXmin);
                                        }
                                        else
                                        { x = (seria.getX() * sx / 20 * (xanchorr - (xanchorl + 40)) / ValueXmax) + xanchorl + 40; }
                                        if (ValueYmin < 0)
                                        {
                                            y = yanchort - (seria.getY() * sy) + sy * (ValueYmin);
                                        }
                                        else
                                        {
                                            y = yanchort - (seria.getY() * sy);
                                        }
                                        col.Add(new Point(x, y));



                                        Console.WriteLine("cX " + Math.Ceiling(((ValueXmax - ValueXmin) / xanchorr)).ToString() + " cY " + Math.Ceiling(((ValueYmax - ValueYmin) / yanchort)).ToString());


                                    }
                                    // A closing tick at xanchorr marks the right end of the
                                    // category axis. It is added once per series, so the same tick
                                    // is drawn again for each.
                                    var a1 = new Point(
                                        ((xanchorr)),
                                        ((yanchort) - 5));
                                    var b1 = new Point(
                                        ((xanchorr)),
                                        (yanchort));

                                    lineGeometry.Children.Add(
                                       new LineGeometry(WtoD(a1), WtoD(b1)));



                                }

                                // Each series becomes one Polyline of its points in row order,
                                // stroked with DataBrushes[ser]. The same PointCollection is
                                // stored in DataPoints when a slot exists, so DataPoints[ser]
                                // matches the line drawn in that brush.
                                Polyline pol = new Polyline();
                                pol.StrokeThickness = 1;


                                pol.Stroke = DataBrushes[ser];

                                pol.Points = col;
                                canGraph.Children.Add(pol);
                                if (ser < DataPoints.Length) DataPoints[ser] = col;
                                Console.WriteLine("08042017 kolory " + DataBrushes[ser].ToString());
                            }


                            Console.WriteLine("if val_i" + m.ToString() + " ij" + d.ToString() + "RowListChart.Count()" + RowListChart.Count().ToString());
                        }

                        else if (ChartType == "Column chart")
                        {
                            // Column chart: values are collected like the line chart's, with d as
                            // the row counter. Each point is then drawn as a vertical Line from
                            // its value down to the X axis, one per series per row.
                            Chart1.Visibility = Visibility.Visible;
                            PieChart.Visibility = Visibility.Hidden;

                            // i and f are zeroed again before drawing and then advance once per
                            // series, so i equals rr there and picks the brush of each bar and
                            // legend entry.
                            int i = 0;
                            int d = 0;
                            int f = 0;
                            double x;
                            double y;
                            foreach (var item in RowListChart)
                            {

                                int e = 0;
                                int w = 0;
                                foreach (var item2 in item.ItemArray)
                                {
                                    // Cells are collected as in the line chart, except that the
                                    // series index w is reset on every row. Cells past the last
                                    // series slot, the totals, are left out.
                                    if (e > 1 && (w < seriesList.Length) && (RowListChart.IndexOf(item) < RowListChart.Count() - 1) && (RowListChart.IndexOf(item) > 2))
                                    {

                                        // As in the line chart, the row's X is parsed from column
                                        // 1 for every value cell. The last row parsed sets the
                                        // layout.
                                        double ValueX;
                                        ValueXisNumeric = double.TryParse(RowListChart[RowListChart.IndexOf(item)][1].ToString(), out ValueX);

                                        // In category mode, or when X does not parse, the bar's X
                                        // is d, the 0-based data row number.
                                        if ((XaxeIsNumeric.IsChecked == false) || !ValueXisNumeric)
                                        {
                                            ValueX = d;
                                        }
                                        // Rows 0 to 2 never pass the test above. The list of each
                                        // series is therefore created on row 3, and later rows
                                        // append to it.
                                        if (RowListChart.IndexOf(item) == 3)
                                        {
                                            seriesList[w] = new List<seriesLine>();
                                        }
                                        seriesList[w].Add(new seriesLine(ValueX, Convert.ToDouble(item2), RowListChart[1][e].ToString() + " " + RowListChart[2][e].ToString(), item[1].ToString()));
                                        labelXMin = RowListChart[1][e].ToString();


                                        w++;

                                    }
                                    e++;

                                }


                                // d advances only on data rows, so the first data row is category
                                // 0, matching the row counter of the line chart.
                                if (RowListChart.IndexOf(item) > 2)
                                {
                                    d++;


                                }




                            }
                            // The closing tick at xanchorr is added once here, before any bar,
                            // unlike the line chart where it repeats per series.
                            var a22 = new Point(
                                ((xanchorr)),
                                ((yanchort) - 5));
                            var b22 = new Point(
                                ((xanchorr)),
                                (yanchort));

                            lineGeometry.Children.Add(
                               new LineGeometry(WtoD(a22), WtoD(b22)));

                            i = 0;
                            f = 0;


                            // One pass per series, li - 3 in all as in the line chart. Bars are
                            // added to canGraph in series order, so on overlap a later series
                            // covers an earlier one.
                            for (int rr = 0; rr < seriesList.Count() - 3; rr++)
                            {
                                PointCollection col = new PointCollection();
                                // The numeric layout puts each bar at the same x as a line chart
                                // point. All series of one row share that x, so their bars stand
                                // at the same place.
                                if (ValueXisNumeric && (XaxeIsNumeric.IsChecked == true))
                                {
                                    foreach (var seria in seriesList[rr])
                                    {
                                        if (ValueXmin < 0)
                                        {
                                            x = (seria.getX() * sx) + xanchorl + 40 - sx * (ValueXmin);
                                        }
                                        else
                                        {
                                            x = (seria.getX() * sx) + xanchorl + 40;
                                        }
                                        if (ValueYmin < 0)
                                        {
                                            y = yanchort - (seria.getY() * sy) + sy * (ValueYmin);

                                        }
                                        else
                                        {
                                            y = yanchort - (seria.getY() * sy);
                                        }


                                        // Each bar is a Line from (x, y) straight down to (x,
                                        // yanchort). The stroke thickness is the bar's width,
                                        // centred on x.
                                        Line line = new Line();
                                        line.Visibility = Visibility.Visible;
                                        // Bar width is sx / 5 px. With precisionX 5, sx is 4 and
                                        // the bar is 0.8 px wide. With precisionX 1 it is 4 px.
                                        line.StrokeThickness = 1 * (sx) / 5;

                                        line.Stroke = DataBrushes[i];
                                        line.X1 = x;
                                        line.Y1 = y;
                                        line.X2 = x;

                                        // Bars end at yanchort. With the negative shift applied,
                                        // that is where ValueYmin sits, so bars start from the
                                        // smallest value, not from zero, when values go below
                                        // zero.
                                        line.Y2 = yanchort;


                                        canGraph.Children.Add(line);
                                        Console.WriteLine(i + " / " + ValueYmax + " / " + ValueYmin + " / " + yanchort + " / " + Math.Ceiling(((ValueYmax - ValueYmin) / yanchort)) + "@@@@@@@ 28022017 @@@@@@@@" + x + " " + seria.getLabelX() + " / " + y + " " + seria.getY());

                                        // Legend entries follow the line chart rule: one per
                                        // series at its second bar, at y = rr·10, in the same
                                        // brush as the bars.
                                        if (seriesList[rr].IndexOf(seria) == 1)
                                        {
                                            Line linePreData = new Line();
                                            linePreData.Visibility = Visibility.Visible;
                                            linePreData.StrokeThickness = 2;

                                            linePreData.Stroke = DataBrushes[i];
                                            linePreData.X1 = 5;
                                            linePreData.Y1 = rr * 10;
                                            linePreData.X2 = canLabeling.Width - 20;
                                            linePreData.Y2 = rr * 10;


                                            canLabeling.Children.Add(linePreData);

                                            DrawText(canLabeling, seria.getLabelValue().ToString(), new Point(canLabeling.Width - 20, rr * 10), 0, 11, HorizontalAlignment.Left, VerticalAlignment.Center);
                                        }

                                    }
                                }
                                else
                                {
                                    // Category layout: the first series writes the X labels and
                                    // ticks at each slot's left edge. Each category owns a slot of
                                    // (sx / 20)·(xanchorr - 80) / ValueXmax px to the right of its
                                    // label, which the bars share.
                                    foreach (var seria in seriesList[rr])
                                    {
                                        if (rr == 0)
                                        {
                                            DrawText(canGraph, seria.getLabelX().ToString(),
                                            new Point(((seria.getX()) * sx / 20 * ((xanchorr) - (xanchorl) - 40) / ValueXmax) + xanchorl + 40, yanchort - 5),
                                            -45, 11, HorizontalAlignment.Center, VerticalAlignment.Top);

                                            var a = new Point(
                                                (((seria.getX()) * sx / 20 * (xanchorr - (xanchorl) - 40) / ValueXmax) + xanchorl + 40),
                                                ((yanchort) - 5));
                                            var b = new Point(
                                                (((seria.getX()) * sx / 20 * (xanchorr - (xanchorl) - 40) / ValueXmax) + xanchorl + 40),
                                                (yanchort));
                                            lineGeometry.Children.Add(
                                               new LineGeometry(WtoD(a), WtoD(b)));
                                        }


                                        if (seriesList[rr].IndexOf(seria) == 1)
                                        {

                                            Line linePreData = new Line();
                                            linePreData.Visibility = Visibility.Visible;
                                            linePreData.StrokeThickness = 2;

                                            linePreData.Stroke = DataBrushes[i];
                                            linePreData.X1 = 5;
                                            linePreData.Y1 = rr * 10;
                                            linePreData.X2 = canLabeling.Width - 20;
                                            linePreData.Y2 = rr * 10;


                                            canLabeling.Children.Add(linePreData);
                                            DrawText(canLabeling, seria.getLabelValue().ToString(), new Point(canLabeling.Width - 20, rr * 10), 0, 11, HorizontalAlignment.Left, VerticalAlignment.Center);
                                        }
                                        // x is the slot's left edge, the same position as the
                                        // category label. A negative ValueXmin switches to the
                                        // shifted numeric formula.
                                        if (ValueXmin < 0)
                                        {
                                            x = (seria.getX() * sx) + xanchorl + 40 - sx * (ValueXmin);
                                        }
                                        else
                                        {
                                            x = (seria.getX() * sx / 20 * (xanchorr - (xanchorl) - 40) / ValueXmax) + xanchorl + 40;
                                        }
                                        if (ValueYmin < 0)
                                        {
                                            y = yanchort - (seria.getY() * sy) + sy * (ValueYmin);
                                        }
                                        else
                                        {
                                            y = yanchort - (seria.getY() * sy);
                                        }


                                        Line line = new Line();
                                        line.Visibility = Visibility.Visible;
                                        // The slot is split into li - 3 equal bars, w wide. Bar i
                                        // is centred at x + i·w + w / 2, so the bars fill the slot
                                        // side by side. Example: an 80 px slot and 4 series give w
                                        // = 20, and series 2 is centred at x + 50, spanning x + 40
                                        // to x + 60.
                                        line.StrokeThickness = 1 * (sx / 20) * (xanchorr - (xanchorl) - 40) / ((ValueXmax) * (seriesList.Count() - 3));

                                        line.Stroke = DataBrushes[i];
                                        line.X1 = x + i * (sx / 20 * (xanchorr - (xanchorl) - 40) / (ValueXmax * (seriesList.Count() - 3))) + 0.5 * (sx / 20 * (xanchorr - (xanchorl) - 40) / (ValueXmax * (seriesList.Count() - 3)));
                                        line.Y1 = y;
                                        line.X2 = x + i * (sx / 20 * (xanchorr - (xanchorl) - 40) / (ValueXmax * (seriesList.Count() - 3))) + 0.5 * (sx / 20 * (xanchorr - (xanchorl) - 40) / (ValueXmax * (seriesList.Count() - 3)));

                                        line.Y2 = yanchort;
                                        Console.WriteLine("seria.getX() " + seria.getX() + " cX  " + x + "ijk " + i + "linex " + ((x) + i * (sx / 20 * (xanchorr - (xanchorl) - 40) / (ValueXmax * (seriesList[rr].Count()))) + 0.5 * (sx / 20 * (xanchorr - (xanchorl) - 40) / (ValueXmax * (seriesList[rr].Count())))));


                                        canGraph.Children.Add(line);

                                    }

                                }
                                // i and f advance together after each series, keeping the brush
                                // index equal to the series index.
                                i++;
                                f++;
                            }

                        }
                        else if (ChartType == "Pie chart")
                        {

                            // Pie chart: one pie per series, each a small canvas on myCanvas in
                            // the pie tab. myCanvas is emptied here because the canvases cleared
                            // at the top do not include it.
                            Chart1.Visibility = Visibility.Hidden;
                            PieChart.Visibility = Visibility.Visible;
                            PieChart.IsSelected = true;
                            myCanvas.Children.Clear();
                            myCanvas.UpdateLayout();

                            int d = 0;
                            int m = 0;

                            // Collects the same cells as the line chart, one list per value
                            // column. The row counters here do not affect the pies.
                            foreach (var item in RowListChart)
                            {

                                int e = 0;
                                int w = 0;
                                foreach (var item2 in item.ItemArray)
                                {
                                    // X is fixed at 0 because a pie only needs each value and its
                                    // labels. The series name and the row's column 1 text are kept
                                    // as in the other charts.
                                    if (e > 1 && (RowListChart.IndexOf(item) < RowListChart.Count() - 1) && (RowListChart.IndexOf(item) > 2))
                                    {

                                        if ((w >= 0) && (w < seriesList.Length))
                                        {
                                            if (RowListChart.IndexOf(item) == 3)
                                            {
                                                seriesList[w] = new List<seriesLine>();
                                            }

                                            // Zero values are dropped, so they get no slice and no
                                            // label. A series whose values are all zero keeps an
                                            // empty list, and its pie canvas gets no slices and no
                                            // title.
                                            if (Convert.ToDouble(item2) != 0)
                                            {
                                                seriesList[w].Add(new seriesLine(0, Convert.ToDouble(item2), RowListChart[1][e].ToString() + " " + RowListChart[2][e].ToString(), item[1].ToString()));
                                                Console.WriteLine(w.ToString() + "@@@@@@@ 010717 @@@@@@@@==" + "0" + "  -- " + Convert.ToDouble(item2).ToString() + "RowListChart[1][i]  " + RowListChart[1][e].ToString() + "RowListChart[2][i] " + RowListChart[2][e].ToString() + "item[1] " + item[1].ToString());

                                                labelXMin = RowListChart[1][e].ToString();
                                            }

                                        }
                                        w++;


                                    }
                                    e++;

                                }
                                m++;

                            }

                            // count is the number of pies, li - 3, the same series the line and
                            // column charts draw.
                            double count = seriesList.Count() - 3;
                            double i = 0;
                            double j = 0;
                            double scaleX = 1;
                            double scaleS = 0;
                            double scaleY = 1;
                            double s1 = 1;

                            // Each pie is sized through the window's Width and Height; the window's own
                            // size is put back once the pies are drawn.
                            double windowWidth = this.Width;
                            double windowHeight = this.Height;
                            // Each pie gets a new canvas, myGrid. It is positioned by its Margin
                            // inside myCanvas and sized to the pie before the slices are drawn.
                            for (int s = 0; s < count; s++)
                            {
                                var myGrid = new Canvas();
                                myCanvas.Children.Add(myGrid);

                                // The layout depends only on count. One pie is 250 / 0.8 = 312.5
                                // px at left 100 + 0.5·875 = 537.5 and top 50 + 115 = 165. Two
                                // pies are 250 px at left 100 and 800, top 50, since scaleS stays
                                // 0. Three or four pies are 125 px at left 100, 450, 800 and 1150,
                                // top 50.
                                if (count <= 1)
                                {
                                    scaleX = 0.8;
                                    scaleS = 1;
                                    i = 1;
                                    j = 0.5;
                                    scaleY = 1;
                                    s1 = 1;
                                }
                                else if (count <= 2)
                                {
                                    i = 1;
                                    scaleX = 1;
                                    scaleY = 1;
                                    s1 = 1;
                                }
                                else if (count <= 4)
                                {
                                    i = 1;
                                    scaleX = 2;
                                    scaleY = 1;
                                    s1 = 1;
                                }
                                else if (count > 4)
                                {
                                    // More than four pies: each is 125 px, four to a row. i starts
                                    // at 0 and goes up on pies 4, 8 and so on, with j set back to
                                    // 0. Pie s therefore sits at left 100 + (s mod 4)·350 and top
                                    // 50 + i·287.5.
                                    scaleX = 2;
                                    scaleS = 2.5;
                                    scaleY = 1;
                                    s1 = 1;
                                    // The test s != 0 keeps the first pie in row 0. Without it,
                                    // pie 0 would start a new row.
                                    if (s % 4 == 0 && s != 0)
                                    {
                                        i = i + 1;
                                        j = 0;
                                    }
                                }


                                Console.WriteLine("s1   " + i + " - s/4 " + s / 4 + " s    " + s + "scaleY  " + scaleS + " scaleY * s1 * 100  " + scaleS * i * 100);
                                // Left margin 100 + j·700 / scaleX and top margin 50 +
                                // scaleS·i·115. j advances after every pie, so pies in a row step
                                // right by 700 / scaleX px.
                                myGrid.Margin = new Thickness(100 + j * 700 / scaleX, 50 + scaleS * i * 115, 0, 0);
                                // The pie grid is made tall enough for the current row plus one
                                // more row of scaleS·115 px. With six pies, the second row starts
                                // at 337.5 and the height ends at 625. With four or fewer pies the
                                // height is 280 for one pie and 50 otherwise.
                                GridPieChart.Height = 50 + scaleS * i * 115 + scaleS * 115;
                                j = j + 1;

                                var img = new Image();
                                myGrid.Children.Add(img);

                                // This chain also sets the window's own Width and Height, to 250
                                // px for full size or 125 px for half size, until the pies are
                                // drawn. The rest of the pie code uses this.Width and this.Height
                                // as the pie size.
                                myGrid.Height = this.Height = myGrid.Width = this.Width = this.Height = (250) / (scaleX);

                                // The image takes the pie size just set, which this.Width now
                                // holds. All slice and label coordinates below are relative to
                                // this square.
                                img.Height = img.Width = this.Width;

                                // The slices are drawings added to drawingGroup, which img shows
                                // through a DrawingImage. The pointer lines and label texts go
                                // onto myGrid beside the image.
                                var imgSource = new DrawingImage();
                                img.Source = imgSource;
                                var drawingGroup = new DrawingGroup();
                                imgSource.Drawing = drawingGroup;

                                Brush brush1 = new LinearGradientBrush(Colors.Blue, Color.FromRgb(204, 204, 255), new System.Windows.Point(0, 0), new System.Windows.Point(1, 1));
                                Brush brush2 = new LinearGradientBrush(Colors.Orange, Color.FromRgb(204, 204, 255), new System.Windows.Point(0, 0), new System.Windows.Point(1, 1));

                                List<Seria> temp = new List<Seria>();
                                List<double> sum = new List<double>();

                                // temp and sum copy each kept point's X label and value in row
                                // order. The slices follow that order clockwise.
                                foreach (var seria in seriesList[s])
                                {
                                    // The first kept point writes the pie's title: its number s +
                                    // 1 and the series name, 1.4 pie heights down, below the pie.
                                    // For a 125 px pie that is y 175.
                                    if (seriesList[s].IndexOf(seria) == 0)
                                    {

                                        DrawText(myGrid, (s + 1).ToString() + ". " + seria.getLabelValue(), new Point(0, 1.4 * this.Height), 0, 11, HorizontalAlignment.Center, VerticalAlignment.Top);
                                    }
                                    temp.Add(new Seria(seria.getLabelX(), seria.getY()));
                                    sum.Add(seria.getY());
                                    Console.WriteLine("250617 s- " + s + "seria.getLabelX() " + seria.getLabelX() + "seria.getY()  " + seria.getY() + "IndexOf(seria)  " + seriesList[s].IndexOf(seria));

                                }

                                // Thirty gradient brushes, the same ten colours repeated three
                                // times. Slice u takes colorList[u % 30], so a 31st slice reuses
                                // the first colour.
                                List<Brush> colorList = new List<Brush>();
                                colorList.Add(new LinearGradientBrush(Colors.Orange, Color.FromRgb(204, 204, 255), new System.Windows.Point(0, 0), new System.Windows.Point(1, 1)));
                                colorList.Add(new LinearGradientBrush(Colors.Aquamarine, Color.FromRgb(204, 204, 255), new System.Windows.Point(0, 0), new System.Windows.Point(1, 1)));
                                colorList.Add(new LinearGradientBrush(Colors.Green, Color.FromRgb(204, 204, 255), new System.Windows.Point(0, 0), new System.Windows.Point(1, 1)));
                                colorList.Add(new LinearGradientBrush(Colors.Yellow, Color.FromRgb(204, 204, 255), new System.Windows.Point(0, 0), new System.Windows.Point(1, 1)));
                                colorList.Add(new LinearGradientBrush(Colors.Red, Color.FromRgb(204, 204, 255), new System.Windows.Point(0, 0), new System.Windows.Point(1, 1)));
                                colorList.Add(new LinearGradientBrush(Colors.Azure, Color.FromRgb(204, 204, 255), new System.Windows.Point(0, 0), new System.Windows.Point(1, 1)));
                                colorList.Add(new LinearGradientBrush(Colors.Beige, Color.FromRgb(204, 204, 255), new System.Windows.Point(0, 0), new System.Windows.Point(1, 1)));
                                colorList.Add(new LinearGradientBrush(Colors.BlueViolet, Color.FromRgb(204, 204, 255), new System.Windows.Point(0, 0), new System.Windows.Point(1, 1)));
                                colorList.Add(new LinearGradientBrush(Colors.Brown, Color.FromRgb(204, 204, 255), new System.Windows.Point(0, 0), new System.Windows.Point(1, 1)));

                                colorList.Add(new LinearGradientBrush(Colors.Cyan, Color.FromRgb(204, 204, 255), new System.Windows.Point(0, 0), new System.Windows.Point(1, 1)));


                                colorList.Add(new LinearGradientBrush(Colors.Orange, Color.FromRgb(204, 204, 255), new System.Windows.Point(0, 0), new System.Windows.Point(1, 1)));
                                colorList.Add(new LinearGradientBrush(Colors.Aquamarine, Color.FromRgb(204, 204, 255), new System.Windows.Point(0, 0), new System.Windows.Point(1, 1)));
                                colorList.Add(new LinearGradientBrush(Colors.Green, Color.FromRgb(204, 204, 255), new System.Windows.Point(0, 0), new System.Windows.Point(1, 1)));
                                colorList.Add(new LinearGradientBrush(Colors.Yellow, Color.FromRgb(204, 204, 255), new System.Windows.Point(0, 0), new System.Windows.Point(1, 1)));
                                colorList.Add(new LinearGradientBrush(Colors.Red, Color.FromRgb(204, 204, 255), new System.Windows.Point(0, 0), new System.Windows.Point(1, 1)));
                                colorList.Add(new LinearGradientBrush(Colors.Azure, Color.FromRgb(204, 204, 255), new System.Windows.Point(0, 0), new System.Windows.Point(1, 1)));
                                colorList.Add(new LinearGradientBrush(Colors.Beige, Color.FromRgb(204, 204, 255), new System.Windows.Point(0, 0), new System.Windows.Point(1, 1)));
                                colorList.Add(new LinearGradientBrush(Colors.BlueViolet, Color.FromRgb(204, 204, 255), new System.Windows.Point(0, 0), new System.Windows.Point(1, 1)));
                                colorList.Add(new LinearGradientBrush(Colors.Brown, Color.FromRgb(204, 204, 255), new System.Windows.Point(0, 0), new System.Windows.Point(1, 1)));
                                colorList.Add(new LinearGradientBrush(Colors.Cyan, Color.FromRgb(204, 204, 255), new System.Windows.Point(0, 0), new System.Windows.Point(1, 1)));

                                colorList.Add(new LinearGradientBrush(Colors.Orange, Color.FromRgb(204, 204, 255), new System.Windows.Point(0, 0), new System.Windows.Point(1, 1)));
                                colorList.Add(new LinearGradientBrush(Colors.Aquamarine, Color.FromRgb(204, 204, 255), new System.Windows.Point(0, 0), new System.Windows.Point(1, 1)));
                                colorList.Add(new LinearGradientBrush(Colors.Green, Color.FromRgb(204, 204, 255), new System.Windows.Point(0, 0), new System.Windows.Point(1, 1)));
                                colorList.Add(new LinearGradientBrush(Colors.Yellow, Color.FromRgb(204, 204, 255), new System.Windows.Point(0, 0), new System.Windows.Point(1, 1)));
                                colorList.Add(new LinearGradientBrush(Colors.Red, Color.FromRgb(204, 204, 255), new System.Windows.Point(0, 0), new System.Windows.Point(1, 1)));
                                colorList.Add(new LinearGradientBrush(Colors.Azure, Color.FromRgb(204, 204, 255), new System.Windows.Point(0, 0), new System.Windows.Point(1, 1)));
                                colorList.Add(new LinearGradientBrush(Colors.Beige, Color.FromRgb(204, 204, 255), new System.Windows.Point(0, 0), new System.Windows.Point(1, 1)));
                                colorList.Add(new LinearGradientBrush(Colors.BlueViolet, Color.FromRgb(204, 204, 255), new System.Windows.Point(0, 0), new System.Windows.Point(1, 1)));
                                colorList.Add(new LinearGradientBrush(Colors.Brown, Color.FromRgb(204, 204, 255), new System.Windows.Point(0, 0), new System.Windows.Point(1, 1)));
                                colorList.Add(new LinearGradientBrush(Colors.Cyan, Color.FromRgb(204, 204, 255), new System.Windows.Point(0, 0), new System.Windows.Point(1, 1)));

                                // total is the sum of the kept values. Each slice's share ec =
                                // value / total becomes its angle of 360·ec degrees. Values 1, 1
                                // and 2 give 90, 90 and 180.
                                var total = sum.Sum();

                                Console.WriteLine("total" + total);
                                // Slices are drawn clockwise from the top centre of the pie's
                                // square, (W / 2, 0). oldx and oldy track the edge point where the
                                // previous slice ended, for placing labels.
                                Point startPoint = new Point(this.Width / 2, 0);
                                Point endPoint;
                                Point labelLinePoint;
                                Point labelPoint;
                                Point lastLabelLinePoint = new Point();
                                Point lastLabelPoint = new Point();
                                // sta, lta and lta1 accumulate the slices' angles in radians,
                                // starting at the top.
                                double oldx = this.Width / 2 + 0;
                                double oldy = 0;
                                double newx = 0;
                                double newy = 0;
                                double sta = 0;
                                double lta = 0;
                                double lta1 = 0;

                                Console.WriteLine("DataList" + temp.Count);
                                // One slice per kept value. The label, pointer and text for each
                                // slice are worked out inside this loop, in the same order as the
                                // slices.
                                for (int u = 0; u < temp.Count; u++)
                                {
                                    string name = temp[u].getAtribut();
                                    double data = temp[u].getValue();
                                    Console.WriteLine("data" + data);
                                    // The brush is chosen by slice position, not by name, so the
                                    // same name can get different colours in different pies.
                                    Brush myBrush = colorList[u % colorList.Count];

                                    double ec = (data / total);

                                    var angle = (360) * ec;

                                    // The last slice always ends back at the top centre. This
                                    // closes the circle even when rounding in the earlier angles
                                    // leaves it a little short or long.
                                    if (u + 1 == temp.Count)
                                    {
                                        endPoint = new Point(this.Width / 2, 0);
                                        // A last slice of exactly 360 or 180 degrees gets its
                                        // pointer at the left middle, from x W / 4 out to -W / 4
                                        // at half height. A half slice ending at the top covers
                                        // the left half.
                                        if (angle == 360)
                                        {
                                            labelLinePoint = new Point(this.Width / 4, this.Height / 2);
                                            labelPoint = new Point(0 - this.Width / 4, this.Height / 2);

                                        }

                                        else if (angle == 180)
                                        {
                                            labelLinePoint = new Point(this.Width / 4, this.Height / 2);
                                            labelPoint = new Point(0 - this.Width / 4, this.Height / 2);

                                        }
                                        else if (angle > 180)
                                        {
                                            // Label direction: from the pie centre to the midpoint
                                            // of the chord between this slice's start edge (oldx,
                                            // oldy) and the top centre. For a slice wider than 180
                                            // degrees that midpoint lies on the far side of the
                                            // centre, so the offset is subtracted. h is the
                                            // midpoint's distance times scaleX, so the pointer
                                            // runs from 100 / scaleX to 180 / scaleX px out from
                                            // the centre.
                                            var h = scaleX * Math.Sqrt(Math.Pow((((this.Width / 2 + oldx) / 2) - (this.Width / 2 + 0)), 2) + Math.Pow(((0 + oldy) / 2 - (this.Height / 2 + 0)), 2));
                                            labelLinePoint = new Point(this.Width / 2 - 100 * (((this.Width / 2 + oldx) / 2) - (this.Width / 2 + 0)) / h, this.Height / 2 - 100 * (((0 + oldy) / 2) - (this.Height / 2 + 0)) / h);
                                            labelPoint = new Point(this.Width / 2 - 180 * (((this.Width / 2 + oldx) / 2) - (this.Width / 2 + 0)) / h, this.Height / 2 - 180 * (((0 + oldy) / 2) - (this.Height / 2 + 0)) / h);

                                            Console.WriteLine("ostatni r >180 " + h + "x " + (this.Width / 2 - 100 * (((this.Width / 2 + oldx) / 2) - (this.Width / 2 + 0)) / h) + "y " + (this.Height / 2 - 100 * (((0 + oldy) / 2) - (this.Height / 2 + 0)) / h) + "oldX " + oldx + "oldY " + oldy);
                                        }
                                        else
                                        {
                                            // A last slice under 180 degrees: same chord
                                            // construction, with the offset added, so the pointer
                                            // leaves the slice's middle outward.
                                            var h = scaleX * Math.Sqrt(Math.Pow((((this.Width / 2 + oldx) / 2) - (this.Width / 2 + 0)), 2) + Math.Pow(((0 + oldy) / 2 - (this.Height / 2 + 0)), 2));


                                            Console.WriteLine("ostatni r < " + h + "x " + (this.Width / 2 - 100 * (((this.Width / 2 + oldx) / 2) - (this.Width / 2 + 0)) / h) + "y " + (this.Height / 2 - 100 * (((0 + oldy) / 2) - (this.Height / 2 + 0)) / h) + "oldX " + oldx + "oldY " + oldy);
                                            labelLinePoint = new Point(this.Width / 2 + 100 * (((this.Width / 2 + oldx) / 2) - (this.Width / 2 + 0)) / h, this.Height / 2 + 100 * (((0 + oldy) / 2) - (this.Height / 2 + 0)) / h);
                                            labelPoint = new Point(this.Width / 2 + 180 * (((this.Width / 2 + oldx) / 2) - (this.Width / 2 + 0)) / h, this.Height / 2 + 180 * (((0 + oldy) / 2) - (this.Height / 2 + 0)) / h);
                                        }
                                        // Only the last slice draws its own pointer here. Every
                                        // other slice's pointer is drawn by the line made in the
                                        // next iteration from the stored label points.
                                        var pointerLine = new Line();
                                        pointerLine.Visibility = Visibility.Visible;
                                        pointerLine.StrokeThickness = 1;

                                        pointerLine.Stroke = Brushes.Black;



                                        pointerLine.X1 = labelLinePoint.X;
                                        pointerLine.Y1 = labelLinePoint.Y;
                                        pointerLine.X2 = labelPoint.X;
                                        pointerLine.Y2 = labelPoint.Y;

                                        myGrid.Children.Add(pointerLine);
                                    }
                                    else
                                    {
                                        // sta is the running end angle in radians, from degrees
                                        // times pi / 180. The end point is (H / 2 + sin·H / 2, W /
                                        // 2 - cos·W / 2): angle 0 is the top, and angles grow
                                        // clockwise because canvas y points down. With W = H =
                                        // 250, a first slice of 90 degrees ends at (250, 125), the
                                        // right middle.
                                        sta = sta + 0.017453292519943295 * angle;
                                        double x1 = Math.Sin(sta) * this.Height / 2 + this.Height / 2;
                                        double y1 = this.Width / 2 - Math.Cos(sta) * this.Width / 2;
                                        endPoint = new Point(x1, y1);



                                        // lta repeats the same running angle, so newx and newy
                                        // equal the slice's end point and serve as the chord's
                                        // second end for its label.
                                        lta = lta + 0.017453292519943295 * angle;

                                        newx = Math.Sin(lta) * this.Height / 2 + 0 + this.Height / 2;
                                        newy = 0 + this.Width / 2 - Math.Cos(lta) * this.Width / 2;


                                        // A half slice that is not last gets a fixed pointer to
                                        // the right, from 3W / 4 to 5W / 4 at half height.
                                        if (angle == 180)
                                        {
                                            labelLinePoint = new Point(this.Width - this.Width / 4, this.Height / 2);
                                            labelPoint = new Point(this.Width + this.Width / 4, this.Height / 2);

                                        }
                                        else if (angle > 180)
                                        {
                                            // A slice wider than 180 degrees that is not last: the
                                            // chord midpoint lies opposite the slice, so the
                                            // offset is subtracted, as for the last slice.
                                            var h = scaleX * Math.Sqrt(Math.Pow(((newx + oldx) / 2 - (this.Width / 2 + 0)), 2) + Math.Pow(((newy + oldy) / 2 - (this.Height / 2 + 0)), 2));
                                            labelLinePoint = new Point(this.Width / 2 - 100 * ((newx + oldx) / 2 - (this.Width / 2 + 0)) / h, this.Height / 2 - 100 * ((newy + oldy) / 2 - (this.Height / 2 + 0)) / h);
                                            labelPoint = new Point(this.Width / 2 - 180 * ((newx + oldx) / 2 - (this.Width / 2 + 0)) / h, this.Height / 2 - 180 * ((newy + oldy) / 2 - (this.Height / 2 + 0)) / h);
                                        }
                                        else
                                        {
                                            // Example with W = H = 250, scaleX 1 and a first slice
                                            // of 90 degrees. The chord runs from (125, 0) to (250,
                                            // 125), with midpoint (187.5, 62.5), offset (62.5,
                                            // -62.5) from the centre and h about 88.4. The pointer
                                            // runs from about (195.7, 54.3) to (252.3, -2.3), up
                                            // and right of the slice.
                                            var h = scaleX * Math.Sqrt(Math.Pow(((newx + oldx) / 2 - (this.Width / 2 + 0)), 2) + Math.Pow(((newy + oldy) / 2 - (this.Height / 2 + 0)), 2));



                                            Console.WriteLine("nie ostatni r " + h + "x " + Math.Abs(((newx + oldx) / 2 - (this.Width / 2 + 0))) + "y " + Math.Abs(((newy + oldy) / 2 - (this.Height / 2 + 0))) + "H " + this.Height + "W " + this.Width);
                                            labelLinePoint = new Point(this.Width / 2 + 100 * ((newx + oldx) / 2 - (this.Width / 2 + 0)) / h, this.Height / 2 + 100 * ((newy + oldy) / 2 - (this.Height / 2 + 0)) / h);
                                            labelPoint = new Point(this.Width / 2 + 180 * ((newx + oldx) / 2 - (this.Width / 2 + 0)) / h, this.Height / 2 + 180 * ((newy + oldy) / 2 - (this.Height / 2 + 0)) / h);
                                        }


                                        lta1 = lta1 + 0.017453292519943295 * angle;

                                        double newx1 = (1.4) * Math.Sin(lta1) * this.Height / 2 + 0 + this.Height / 2;
                                        double newy1 = 0 + this.Width / 2 - 1.4 * Math.Cos(lta1) * this.Width / 2;
                                    }


                                    // This slice's end becomes the start edge of the chord for the
                                    // next slice's label.
                                    oldx = newx;
                                    oldy = newy;
                                    Console.WriteLine("oldX " + oldx.ToString() + "oldY " + oldy.ToString());

                                    // Adds the slice from startPoint to endPoint in myBrush. The
                                    // last argument is true for slices wider than half the pie.
                                    drawingGroup.Children.Add(CreatePathGeometry(myBrush, startPoint, endPoint, angle > 180));
                                    // A 360 degree slice starts and ends at the same point. Two
                                    // more pieces are therefore added in the same brush, from the
                                    // top centre to the left middle and from there to the bottom
                                    // centre.
                                    if (angle == 360)
                                    {
                                        startPoint = new Point(this.Width / 2, 0);
                                        endPoint = new Point(0, this.Height / 2);
                                        drawingGroup.Children.Add(CreatePathGeometry(myBrush, startPoint, endPoint, angle > 180));
                                        startPoint = new Point(0, this.Height / 2);
                                        endPoint = new Point(this.Width / 2, this.Height);
                                        drawingGroup.Children.Add(CreatePathGeometry(myBrush, startPoint, endPoint, angle > 180));
                                    }


                                    // line draws the previous slice's pointer from its stored
                                    // points. On the first slice both points are still (0, 0), so
                                    // this line has no length.
                                    var line = new Line();
                                    line.Visibility = Visibility.Visible;
                                    line.StrokeThickness = 1;

                                    line.Stroke = Brushes.Black;



                                    line.X1 = lastLabelLinePoint.X;
                                    line.Y1 = lastLabelLinePoint.Y;
                                    line.X2 = lastLabelPoint.X;
                                    line.Y2 = lastLabelPoint.Y;

                                    // The text, the name and the share rounded to one decimal
                                    // (0.3333 shows as 33.3%), is anchored at labelPoint. It goes
                                    // below the point in the lower half and above it otherwise. It
                                    // is placed right of, centred on, or left of the point as the
                                    // point lies right of, on, or left of the vertical centre
                                    // line. H / 2 equals W / 2 here, so the text extends away from
                                    // the pie.
                                    if ((labelPoint.Y) > this.Height / 2)
                                    {

                                        if ((labelPoint.X) > this.Height / 2)
                                        {
                                            DrawText(myGrid, name + "\n" + Math.Round(100 * ec, 1) + "%", new Point(labelPoint.X, labelPoint.Y), 0, 10, HorizontalAlignment.Left, VerticalAlignment.Top);
                                        }
                                        else if ((labelPoint.X) == this.Height / 2)
                                        {
                                            DrawText(myGrid, name + "\n" + Math.Round(100 * ec, 1) + "%", new Point(labelPoint.X, labelPoint.Y), 0, 10, HorizontalAlignment.Center, VerticalAlignment.Top);

                                        }
                                        else
                                        {
                                            DrawText(myGrid, name + "\n" + Math.Round(100 * ec, 1) + "%", new Point(labelPoint.X, labelPoint.Y), 0, 10, HorizontalAlignment.Right, VerticalAlignment.Top);

                                        }
                                    }
                                    else
                                    {
                                        if ((labelPoint.X) > this.Height / 2)
                                        {
                                            DrawText(myGrid, name + "\n" + Math.Round(100 * ec, 1) + "%", new Point(labelPoint.X, labelPoint.Y), 0, 10, HorizontalAlignment.Left, VerticalAlignment.Bottom);
                                        }
                                        else if ((labelPoint.X) == this.Height / 2)
                                        {
                                            DrawText(myGrid, name + "\n" + Math.Round(100 * ec, 1) + "%", new Point(labelPoint.X, labelPoint.Y), 0, 10, HorizontalAlignment.Center, VerticalAlignment.Bottom);

                                        }
                                        else
                                        {
                                            DrawText(myGrid, name + "\n" + Math.Round(100 * ec, 1) + "%", new Point(labelPoint.X, labelPoint.Y), 0, 10, HorizontalAlignment.Right, VerticalAlignment.Bottom);

                                        }
                                    }
                                    myGrid.Children.Add(line);

                                    // The next slice starts where this one ended, and the label
                                    // points are kept so the next iteration can draw this slice's
                                    // pointer.
                                    startPoint = endPoint;
                                    lastLabelLinePoint = labelLinePoint;
                                    lastLabelPoint = labelPoint;

                                }
                            }
                            this.Width = windowWidth;
                            this.Height = windowHeight;
                        }
                        // Traces the final ranges to the console. Nothing reads this output.
                        Console.WriteLine(ValueXmax.ToString() + " " + ValueYmax.ToString() + " " + ValueXmin.ToString() + " " + ValueYmin.ToString());


                        // Rysowanie osi po transformacjach
                        PrepareTransformations(dxmin, dxmax, dymin, dymax, xanchorl, xanchorr, yanchort, yanchorb);

                        // X ticks and numeric labels are drawn only when the final ValueXisNumeric
                        // and XaxeIsNumeric both choose the numeric layout. In category mode the
                        // labels come from the series loops instead.
                        if ((ValueXisNumeric) && (XaxeIsNumeric.IsChecked == true))
                        {

                            // Numeric ticks are drawn every dx = 20 px. A tick at xt is drawn at
                            // xt + 40 and labelled (xt - 40) / sx, the value plotted there; the
                            // first one is one step right of the X axis origin at 80 px.
                            for (double xt = xanchorl + 40 - dx; xt <= (xanchorr) - 40; xt += dx)
                            {
                                // Each tick is a 5 px upward stub at xt + 40 on the X axis, added
                                // to lineGeometry. Its label is written at the tick's lower end at
                                // -45 degrees.
                                var a3 = new Point(
                                    (xt) + 40,
                                    ((yanchort) - 5));
                                var b3 = new Point(
                                    (xt) + 40,
                                    (yanchort));
                                lineGeometry.Children.Add(
                                   new LineGeometry(WtoD(a3), WtoD(b3)));

                                // With a negative ValueXmin each label adds ValueXmin back,
                                // matching the shift applied to the points. The factor
                                // Math.Ceiling((ValueXmax - ValueXmin) / xanchorr) is 1 while the
                                // range is no wider than xanchorr. Example: range -10 to 50, sx 4
                                // and xanchorr 640 give factor 1, and the tick at 100 px reads 20
                                // / 4 - 10 = -5, where X = -5 is plotted.
                                if (ValueXmin < 0)
                                {

                                    DrawText(canGraph, ((xt - 40) * Math.Ceiling((ValueXmax - ValueXmin) / xanchorr) / sx + ValueXmin).ToString(), new Point(WtoD(a3).X, WtoD(a3).Y + 1), -45, 11, HorizontalAlignment.Center, VerticalAlignment.Top);

                                }
                                else
                                {
                                    DrawText(canGraph, ((xt - 40) / sx).ToString(), new Point(WtoD(a3).X, WtoD(a3).Y + 1), -45, 11, HorizontalAlignment.Center, VerticalAlignment.Top);


                                }




                            }

                        }
                        // The axis Path is added after the series, so axes and ticks are drawn on
                        // top of lines and bars.
                        Path pathGridX = new Path();
                        pathGridX.StrokeThickness = 1;
                        pathGridX.Stroke = Brushes.Black;
                        pathGridX.Data = lineGeometry;
                        canGraph.Children.Add(pathGridX);

                        GeometryGroup lineGeometry2 = new GeometryGroup();

                        //Y axe
                        pointw = new Point(xanchorl + 40, yanchorb - 20);
                        // The Y axis runs at x 80 from y 20 down to yanchort. It is added to
                        // lineGeometry, the group pathGridX already shows.
                        points = new Point(xanchorl + 40, yanchort);

                        lineGeometry.Children.Add(
                            new LineGeometry(WtoD(pointw), WtoD(points)));

                        // Y ticks go every 20 px from the X axis up to y 20, each a 5 px stub
                        // right of the axis. Each label is (yanchort - yt) / sy, which steps by
                        // precisionY. With yanchort 400 and precisionY 10 (sy 2) the labels read
                        // 0, 10, 20 and so on.
                        for (double yt = yanchort; yt >= yanchorb - 20; yt -= 20)
                        {

                            var a3 = new Point(
                                xanchorl + 40,
                                (yt));
                            var b3 = new Point(
                                xanchorl + 5 + 40,
                                (yt));
                            lineGeometry.Children.Add(
                               new LineGeometry(WtoD(a3), WtoD(b3)));

                            // With a negative ValueYmin the labels add it back, matching the
                            // raised points. With sy 2 and ValueYmin -20 they read -20, -10, 0 and
                            // so on upward.
                            if (ValueYmin < 0)
                            {
                                DrawText(canGraph, ((yanchort - yt) / sy + ValueYmin).ToString(),
                                new Point(WtoD(a3).X - 1, WtoD(a3).Y), 0, 11, HorizontalAlignment.Right, VerticalAlignment.Center);

                            }
                            else
                            {
                                DrawText(canGraph, ((yanchort - yt) / sy).ToString(),
                               new Point(WtoD(a3).X - 1, WtoD(a3).Y), 0, 11, HorizontalAlignment.Right, VerticalAlignment.Center);
                                Console.WriteLine("01032017" + ((yanchort - yt) * Math.Ceiling(((ValueYmax - ValueYmin) / yanchort)) / sy).ToString()
                                + "/" + yt.ToString());
                            }



                        }
                        Path pathGridY = new Path();
                        pathGridY.StrokeThickness = 1;
                        pathGridY.Stroke = Brushes.Black;
                        pathGridY.Data = lineGeometry2;
                        canGraph.Children.Add(pathGridY);

                        // When values go below zero, a faint pink line marks Y = 0. That line sits
                        // at yanchort + sy·ValueYmin, where the point formula puts zero. With sy 2
                        // and ValueYmin -20 it is 40 px above the axis.
                        if (ValueYmin < 0)
                        {
                            PointCollection col = new PointCollection();

                            col.Add(new Point(xanchorl + 40, yanchort + sy * (ValueYmin)));
                            col.Add(new Point(xanchorr, yanchort + sy * (ValueYmin)));
                            Polyline pol = new Polyline();
                            pol.StrokeThickness = 0.5;
                            pol.Stroke = Brushes.LightPink;
                            pol.Opacity = 0.5;

                            pol.Points = col;
                            canGraph.Children.Add(pol);

                        }
                        // Likewise, a vertical pink line marks X = 0 at 80 - sx·ValueXmin. With sx
                        // 4 and ValueXmin -10 it stands at x 120.
                        if (ValueXmin < 0)
                        {
                            PointCollection col = new PointCollection();

                            col.Add(new Point(xanchorl + 40 - sx * (ValueXmin), yanchorb));
                            col.Add(new Point(xanchorl + 40 - sx * (ValueXmin), yanchort));
                            Polyline pol = new Polyline();
                            pol.StrokeThickness = 0.5;
                            pol.Stroke = Brushes.LightPink;
                            pol.Opacity = 0.5;

                            pol.Points = col;
                            canGraph.Children.Add(pol);

                        }

                        // The report name is written in 15 pt text at half of xanchorr along the
                        // top, after WtoD places it.
                        Point labeledPoint = WtoD(new Point(xanchorr / 2, 0));
                        DrawText(canGraph, currentReport.ReportName, labeledPoint, 0, 15, HorizontalAlignment.Center, VerticalAlignment.Top);


                    }

                    else
                    {


                        // Without Wymiary1 items, Report builds the table from the attribute and
                        // value names together. Its data rows start at row 0, and the last row is
                        // left out of the range scan and of every chart.
                        string[] arr = ListA.Union(ListV).ToArray();

                        //get Dataset
                        Report rep = new Report(_dt);
                        dv = rep.ReportData(arr, ValY).DefaultView;
                        string forFilter = "|";
                        string rowFilter;
                        // Each unchecked SubtotalsAttribut item adds its 1-based position to
                        // forFilter. With items 1 and 3 unchecked, the string is "|,1,3", which
                        // becomes "Format not in(1,3)" and hides rows whose Format column is 1 or
                        // 3. With none unchecked, the string stays "|" and the filter 1=1 keeps
                        // every row.
                        foreach (CheckedListItem Atribut in SubtotalsAttribut)
                        {
                            if (Atribut.IsChecked == false)
                            {
                                forFilter = forFilter + "," + (SubtotalsAttribut.IndexOf(Atribut) + 1);

                            }
                        }
                        if (forFilter.Replace("|,", "") != "|")
                        {
                            rowFilter = "Format not in(" + forFilter.Replace("|,", "") + ")";
                        }
                        else
                            rowFilter = "1=1";
                        Console.WriteLine("forFilter-" + forFilter + "_ " + forFilter.Replace("|,", ""));

                        // The filter is set before the list is taken, so hidden subtotal rows are
                        // neither in the grid nor in the chart.
                        dv.RowFilter = rowFilter;
                        dglista.ItemsSource = dv;
                        dglista.UpdateLayout();
                        if (dglista.Columns.Count > 0)
                        {
                            dglista.Columns[0].Visibility = Visibility.Hidden;
                        }
                        //converting to list
                        List<DataRow> RowListChart = dv.ToTable().AsEnumerable().ToList();

                        double dxmin = -20;
                        double dxmax = canGraph.Width;
                        double dymin = -20;
                        double dymax = canGraph.Height;


                        double dx = 20;
                        double dl;
                        double dy;

                        // In this path the precision fields are parsed with TryParse. A field that
                        // is not a number shows a message and falls back to 1, so each 20 px step
                        // is one unit, and drawing goes on.
                        if (!(Double.TryParse(precisionX.Text, out dl)))

                        {
                            MessageBox.Show("Complete the X axis precision !");
                            dl = 1;
                        }
                        if (!(Double.TryParse(precisionY.Text, out dy)))

                        {
                            MessageBox.Show("Complete the Y axis precision !");
                            dy = 1;
                        }
                        // Same scale as in the other path: sx and sy are 20 divided by the
                        // precision, in pixels per unit.
                        double sx = dx / dl;
                        double sy = 20 / dy;
                        double xanchorl = 40;
                        double xanchorr = canGraph.Width - 40;
                        double yanchorb = 40;
                        double yanchort = canGraph.Height - 80;
                        // One series per value name in Values1, and all of them are drawn. Series
                        // w takes the name ValY[w], so value column w is read as the w-th name.
                        List<seriesLine>[] seriesList = new List<seriesLine>[ValY.Count()];



                        // The ranges start from row 0, the first data row. An empty table makes
                        // RowListChart[0] throw into the catch.
                        double ValueXmax;
                        if (!(double.TryParse(RowListChart[0][1].ToString(), out ValueXmax)))
                            ValueXmax = 0;
                        double ValueYmax = Convert.ToDouble(RowListChart[0][2]);

                        double ValueXmin;
                        if (!(double.TryParse(RowListChart[0][1].ToString(), out ValueXmin)))
                            ValueXmin = 0;
                        double ValueYmin = Convert.ToDouble(RowListChart[0][2]);

                        bool ValueXisNumeric = true;
                        string labelXMin = "";
                        // The same scan as in the other path, over rows 0 to Count - 2 and every
                        // column from 2 on. X widens the range when it parses and XaxeIsNumeric is
                        // checked.
                        foreach (DataRow item in RowListChart)
                        {
                            int x = 0;
                            foreach (var item2 in item.ItemArray)
                            {
                                if (x > 1 && x <= (item.ItemArray.Count()) && (RowListChart.IndexOf(item) < RowListChart.Count() - 1))
                                {
                                    double ValueX;
                                    ValueXisNumeric = double.TryParse(RowListChart[RowListChart.IndexOf(item)][1].ToString(), out ValueX);

                                    if ((XaxeIsNumeric.IsChecked == true) && ValueXisNumeric)
                                    {
                                        if (ValueX > ValueXmax)
                                        {
                                            ValueXmax = ValueX;
                                        }
                                        if (ValueX < ValueXmin)
                                        {
                                            ValueXmin = ValueX;
                                        }
                                    }
                                    else
                                    {

                                        // In category mode the X range runs from 0 to Rows.Count -
                                        // 1, the number of data rows once the trailing row is left
                                        // out. Example: 8 rows give categories 0 to 6 and
                                        // ValueXmax 7.
                                        ValueXmax = dv.ToTable().Rows.Count - 1;
                                        ValueXmin = 0;
                                    }
                                    if (Convert.ToDouble(item2) > ValueYmax)
                                    {
                                        ValueYmax = Convert.ToDouble(item2);
                                    }
                                    if (Convert.ToDouble(item2) < ValueYmin)
                                    {
                                        ValueYmin = Convert.ToDouble(item2);
                                    }
                                }
                                x += 1;
                            }
                        }

                        Console.WriteLine(dx.ToString() + " scale x    "
                       + sx + "---05032017 --dxmax-" + xanchorr
                       + "--maxValueX--" + ValueXmax + "----" + ValueXmin + "----"
                       + (ValueXmax - ValueXmin) / xanchorr + "----" + Math.Round((ValueXmax - ValueXmin) / xanchorr, 1) + "-----" + Math.Ceiling(xanchorr / (ValueXmax - ValueXmin)));

                        Point pointw = DtoW(new Point(0, 0));
                        Point points = DtoW(new Point(5, 5));
                        double widthInWindowCoordinates = points.X - pointw.X;
                        double heightInWindowCoordinates = points.Y - pointw.Y;
                        // As in the other path, lineGeometry gathers the X axis, ticks and Y axis
                        // for one black Path.
                        GeometryGroup lineGeometry = new GeometryGroup();

                        //X axe
                        pointw = new Point(xanchorl + 40, yanchort);
                        points = new Point(xanchorr, yanchort);
                        lineGeometry.Children.Add(
                            new LineGeometry(WtoD(pointw), WtoD(points)));




                        // Line chart as in the other path, except that data starts at row 0, m
                        // counts every row, and each series is named by ValY[w] instead of from
                        // header rows.
                        if (ChartType == "Line chart")
                        {
                            Chart1.Visibility = Visibility.Visible;
                            PieChart.Visibility = Visibility.Hidden;

                            int i = 0;
                            // m counts rows from 0, including the first. It is the category X, so
                            // row 0 is category 0.
                            int m = 0;

                            double ValueX;

                            foreach (var item in RowListChart)
                            {

                                int e = 0;
                                int w = 0;
                                foreach (var item2 in item.ItemArray)
                                {
                                    // Every row but the last passes. Value cells from column 2 on
                                    // feed series w = column - 2.
                                    if (e > 1 && (RowListChart.IndexOf(item) < RowListChart.Count() - 1))
                                    {
                                        ValueXisNumeric = double.TryParse(RowListChart[RowListChart.IndexOf(item)][1].ToString(), out ValueX);

                                        if ((XaxeIsNumeric.IsChecked == false) || !ValueXisNumeric)
                                        {
                                            ValueX = m;
                                            Console.WriteLine("13042017 ValueXisNumeric" + ValueXisNumeric.ToString() + "RowListChart.IndexOf(item) " + RowListChart.IndexOf(item).ToString() + "ValueX-" + ValueX.ToString());
                                        }

                                        // The list of series w is created on row 0 and later rows
                                        // append to it, so each series has one point per data row.
                                        if ((w >= 0) && (w < dv.ToTable().Columns.Count))
                                        {
                                            if (RowListChart.IndexOf(item) == 0)
                                            {
                                                seriesList[w] = new List<seriesLine>();
                                            }
                                            // The point keeps its X, the value, the value name
                                            // ValY[w] and the row's column 1 text. The legend
                                            // shows the name, and category labels use the text.
                                            seriesList[w].Add(new seriesLine(ValueX, Convert.ToDouble(item2), ValY[w], item[1].ToString()));
                                            Console.WriteLine(w.ToString() + "@@@@@@@ 16042017 @@@@@@@@==" + ValueX.ToString() + "  -- " + Convert.ToDouble(item2).ToString() + "RowListChart[1][i]  " + RowListChart[0][e].ToString() + "RowListChart[2][i] " + RowListChart[0][e].ToString() + "item[1] " + item[1].ToString());

                                            labelXMin = RowListChart[0][e].ToString();
                                        }
                                        w++;
                                    }
                                    e++;
                                }
                                // m advances after each row, so all series of one row share the
                                // same category X.
                                m++;
                            }
                            // Every series is drawn here, with no slots held back. The point,
                            // legend and category rules match the line chart of the other path.
                            for (int ser = 0; ser < seriesList.Count(); ser++)
                            {

                                PointCollection col = new PointCollection();
                                // Numeric layout: x = X·sx + 80 and y = yanchort - Y·sy, each
                                // shifted when its range goes below zero, so the smallest values
                                // land on the axes.
                                if (ValueXisNumeric && (XaxeIsNumeric.IsChecked == true))
                                {
                                    foreach (var seria in seriesList[ser])
                                    {
                                        double x;
                                        double y;
                                        if (ValueXmin < 0)
                                        {
                                            x = (seria.getX() * sx) + xanchorl + 40 - sx * (ValueXmin);
                                        }
                                        else
                                        { x = (seria.getX() * sx) + xanchorl + 40; }
                                        if (ValueYmin < 0)
                                        {
                                            y = yanchort - (seria.getY() * sy) + sy * (ValueYmin);
                                        }
                                        else
                                        {
                                            y = yanchort - (seria.getY() * sy);
                                        }
                                        col.Add(new Point(x, y));
                                        if (seriesList[ser].IndexOf(seria) == 1)
                                        {
                                            Line linePreData = new Line();
                                            linePreData.Visibility = Visibility.Visible;
                                            linePreData.StrokeThickness = 2;

                                            linePreData.Stroke = DataBrushes[ser];
                                            linePreData.X1 = 5;
                                            linePreData.Y1 = ser * 10;
                                            linePreData.X2 = canLabeling.Width - 20;
                                            linePreData.Y2 = ser * 10;
                                            canLabeling.Children.Add(linePreData);

                                            DrawText(canLabeling, seria.getLabelValue().ToString(), new Point(canLabeling.Width - 20, ser * 10), 0, 11, HorizontalAlignment.Left, VerticalAlignment.Center);
                                        }


                                    }
                                }
                                else
                                {
                                    // Category layout: series 0 writes the labels and ticks at x =
                                    // X·(sx / 20)·(xanchorr - 80) / ValueXmax + 80. Every series
                                    // places its points at those same positions.
                                    foreach (var seria in seriesList[ser])
                                    {

                                        if (ser == 0)
                                        {
                                            DrawText(canGraph, seria.getLabelX().ToString(),
                                           new Point(((seria.getX()) * sx / 20 * ((xanchorr) - (xanchorl) - 40) / ValueXmax) + xanchorl + 40, yanchort - 5),
                                           -45, 11, HorizontalAlignment.Center, VerticalAlignment.Top);

                                            var a = new Point(
                                                (((seria.getX()) * sx / 20 * (xanchorr - (xanchorl) - 40) / ValueXmax) + xanchorl + 40),
                                                ((yanchort) - 5));
                                            var b = new Point(
                                                (((seria.getX()) * sx / 20 * (xanchorr - (xanchorl) - 40) / ValueXmax) + xanchorl + 40),
                                                (yanchort));
                                            lineGeometry.Children.Add(
                                               new LineGeometry(WtoD(a), WtoD(b)));

                                        }

                                        if (seriesList[ser].IndexOf(seria) == 1)
                                        {
                                            Line linePreData = new Line();
                                            linePreData.Visibility = Visibility.Visible;
                                            linePreData.StrokeThickness = 2;

                                            linePreData.Stroke = DataBrushes[ser];
                                            linePreData.X1 = 5;
                                            linePreData.Y1 = ser * 10;
                                            linePreData.X2 = canLabeling.Width - 20;
                                            linePreData.Y2 = ser * 10;
                                            canLabeling.Children.Add(linePreData);

                                            DrawText(canLabeling, seria.getLabelValue().ToString(), new Point(canLabeling.Width - 20, ser * 10), 0, 11, HorizontalAlignment.Left, VerticalAlignment.Center);
                                        }

                                        double x;
                                        double y;
                                        Console.WriteLine("2017-04-08-v" + ser + "--X-" + seria.getX() + "y" + seria.getY() + " labelX " + seria.getLabelX() + " value " + seria.getLabelValue());
                                        // A negative ValueXmin switches the point to the shifted
                                        // numeric formula. Otherwise the point sits on its
                                        // category label.
                                        if (ValueXmin < 0)
                                        {
                                            x = (seria.getX() * sx) + xanchorl + 40 - sx * (ValueXmin);
                                        }
                                        else
                                        { x = (seria.getX() * sx / 20 * (xanchorr - (xanchorl) - 40) / ValueXmax) + xanchorl + 40; }
                                        if (ValueYmin < 0)
                                        {
                                            y = yanchort - (seria.getY() * sy) + sy * (ValueYmin);
                                        }
                                        else
                                        {
                                            y = yanchort - (seria.getY() * sy);
                                        }
                                        col.Add(new Point(x, y));



                                        Console.WriteLine("cX " + Math.Ceiling(((ValueXmax - ValueXmin) / xanchorr)).ToString() + " cY " + Math.Ceiling(((ValueYmax - ValueYmin) / yanchort)).ToString());


                                    }
                                    var a1 = new Point(
                                        ((xanchorr)),
                                        ((yanchort) - 5));
                                    var b1 = new Point(
                                        ((xanchorr)),
                                        (yanchort));
                                    lineGeometry.Children.Add(
                                       new LineGeometry(WtoD(a1), WtoD(b1)));



                                }

                                // One Polyline per series in DataBrushes[ser]. Its points are also
                                // stored in DataPoints when a slot exists, for later lookup by
                                // position.
                                Polyline pol = new Polyline();
                                pol.StrokeThickness = 1;

                                pol.Stroke = DataBrushes[ser];
                                pol.Points = col;
                                canGraph.Children.Add(pol);
                                if (ser < DataPoints.Length) DataPoints[ser] = col;



                            }


                            Console.WriteLine("if val_i" + m.ToString() + " ij" + i.ToString() + "RowListChart.Count()" + RowListChart.Count().ToString());
                        }

                        else if (ChartType == "Column chart")
                        {

                            // Column chart as in the other path, except for three things. f picks
                            // the brush, legend entries start one step lower at y = (ser + 1)·10,
                            // and each category slot is split into seriesList.Count() + 1 parts.
                            Chart1.Visibility = Visibility.Visible;
                            PieChart.Visibility = Visibility.Hidden;

                            int i = 0;
                            int d = 0;
                            int f = 0;
                            double x;
                            double y;
                            foreach (var item in RowListChart)
                            {

                                int e = 0;
                                int w = 0;
                                foreach (var item2 in item.ItemArray)
                                {
                                    // Every row but the last, value cells from column 2 on. w
                                    // restarts at 0 on every row and numbers the series.
                                    if (e > 1 && (RowListChart.IndexOf(item) < RowListChart.Count() - 1))
                                    {

                                        double ValueX;
                                        ValueXisNumeric = double.TryParse(RowListChart[RowListChart.IndexOf(item)][1].ToString(), out ValueX);

                                        if ((XaxeIsNumeric.IsChecked == false) || !ValueXisNumeric)
                                        {
                                            ValueX = d;
                                        }
                                        // Lists are created on row 0, the first data row in this
                                        // path.
                                        if (RowListChart.IndexOf(item) == 0)
                                        {
                                            seriesList[w] = new List<seriesLine>();
                                        }
                                        seriesList[w].Add(new seriesLine(ValueX, Convert.ToDouble(item2), ValY[w], item[1].ToString()));
                                        labelXMin = RowListChart[0][e].ToString();


                                        w++;



                                    }
                                    e++;

                                }
                                // d counts every row from 0 and is the category X for the next
                                // row's bars.
                                d++;

                            }

                            var a1 = new Point(
                                ((xanchorr)),
                                ((yanchort) - 5));
                            var b1 = new Point(
                                ((xanchorr)),
                                (yanchort));
                            lineGeometry.Children.Add(
                               new LineGeometry(WtoD(a1), WtoD(b1)));

                            f = 0;

                            // One pass per value name. f starts at 0 and advances after each
                            // series, so it equals ser and picks the brush.
                            for (int ser = 0; ser < seriesList.Count(); ser++)
                            {

                                PointCollection col = new PointCollection();
                                if (ValueXisNumeric && (XaxeIsNumeric.IsChecked == true))
                                {
                                    foreach (var seria in seriesList[ser])
                                    {

                                        if (ValueXmin < 0)
                                        {
                                            x = (seria.getX() * sx) + xanchorl + 40 - sx * (ValueXmin);
                                        }
                                        else
                                        { x = (seria.getX() * sx) + xanchorl + 40; }
                                        if (ValueYmin < 0)
                                        {
                                            y = yanchort - (seria.getY() * sy) + sy * (ValueYmin);

                                        }
                                        else
                                        {
                                            y = yanchort - (seria.getY() * sy);
                                        }


                                        Line line = new Line();
                                        line.Visibility = Visibility.Visible;
                                        // Bar width in numeric layout is sx / 5 px. All series of
                                        // a row share one x, so their bars are drawn at the same
                                        // place.
                                        line.StrokeThickness = 1 * sx / 5;
                                        line.Stroke = DataBrushes[f];
                                        line.X1 = x;
                                        line.Y1 = y;
                                        line.X2 = x;

                                        line.Y2 = yanchort;


                                        canGraph.Children.Add(line);
                                        Console.WriteLine(f + " / " + ValueYmax + " / " + ValueYmin + " / " + yanchort + " / " + Math.Ceiling(((ValueYmax - ValueYmin) / yanchort)) + "@@@@@@@ 28022017 @@@@@@@@" + x + " " + seria.getLabelX() + " / " + y + " " + seria.getY());

                                        // The legend entry is drawn at the series' second bar, at
                                        // y = (ser + 1)·10, so the first entry is at y 10.
                                        if (seriesList[ser].IndexOf(seria) == 1)
                                        {
                                            Line linePreData = new Line();
                                            linePreData.Visibility = Visibility.Visible;
                                            linePreData.StrokeThickness = 2;

                                            linePreData.Stroke = DataBrushes[f];
                                            linePreData.X1 = 5;
                                            linePreData.Y1 = (ser + 1) * 10;
                                            linePreData.X2 = canLabeling.Width - 20;
                                            linePreData.Y2 = (ser + 1) * 10;


                                            canLabeling.Children.Add(linePreData);
                                            DrawText(canLabeling, seria.getLabelValue().ToString(), new Point(canLabeling.Width - 20, (ser + 1) * 10), 0, 11, HorizontalAlignment.Left, VerticalAlignment.Center);
                                        }

                                    }
                                }
                                else
                                {

                                    // Series 0 writes the category labels and ticks at each slot's
                                    // left edge. The bars of all series fill the slot to its
                                    // right.
                                    foreach (var seria in seriesList[ser])
                                    {
                                        if (ser == 0)
                                        {
                                            DrawText(canGraph, seria.getLabelX().ToString(),
                                            new Point(((seria.getX()) * sx / 20 * ((xanchorr) - (xanchorl) - 40) / ValueXmax) + xanchorl + 40, yanchort - 5),
                                            -45, 11, HorizontalAlignment.Center, VerticalAlignment.Top);

                                            var a = new Point(
                                                (((seria.getX()) * sx / 20 * (xanchorr - (xanchorl) - 40) / ValueXmax) + xanchorl + 40),
                                                ((yanchort) - 5));
                                            var b = new Point(
                                                (((seria.getX()) * sx / 20 * (xanchorr - (xanchorl) - 40) / ValueXmax) + xanchorl + 40),
                                                (yanchort));
                                            lineGeometry.Children.Add(
                                               new LineGeometry(WtoD(a), WtoD(b)));
                                        }

                                        if (seriesList[ser].IndexOf(seria) == 1)
                                        {
                                            Line linePreData = new Line();
                                            linePreData.Visibility = Visibility.Visible;
                                            linePreData.StrokeThickness = 2;

                                            linePreData.Stroke = DataBrushes[f];
                                            linePreData.X1 = 5;
                                            linePreData.Y1 = (ser + 1) * 10;
                                            linePreData.X2 = canLabeling.Width - 20;
                                            linePreData.Y2 = (ser + 1) * 10;


                                            canLabeling.Children.Add(linePreData);
                                            DrawText(canLabeling, seria.getLabelValue().ToString(), new Point(canLabeling.Width - 20, (ser + 1) * 10), 0, 11, HorizontalAlignment.Left, VerticalAlignment.Center);
                                        }
                                        if (ValueXmin < 0)
                                        {
                                            x = (seria.getX() * sx) + xanchorl + 40 - sx * (ValueXmin);
                                        }
                                        else
                                        {
                                            x = (seria.getX() * sx / 20 * (xanchorr - (xanchorl) - 40) / ValueXmax) + xanchorl + 40;
                                        }
                                        if (ValueYmin < 0)
                                        {
                                            y = yanchort - (seria.getY() * sy) + sy * (ValueYmin);
                                        }
                                        else
                                        {
                                            y = yanchort - (seria.getY() * sy);
                                        }

                                        Line line = new Line();
                                        line.Visibility = Visibility.Visible;
                                        // The slot is split into seriesList.Count() + 1 parts of w
                                        // px, and bar f is centred at x + f·w + w / 2. Example: an
                                        // 80 px slot and 3 series give four 20 px parts. The bars
                                        // are centred at x + 10, x + 30 and x + 50, and x + 60 to
                                        // x + 80 stays empty before the next category.
                                        line.StrokeThickness = 1 * (sx / 20) * (xanchorr - (xanchorl) - 40) / ((ValueXmax) * (seriesList.Count() + 1));

                                        line.Stroke = DataBrushes[f];
                                        // X1 and X2 are equal, so the Line is vertical. Its
                                        // thickness of w px makes it fill its part of the slot.
                                        line.X1 = x + f * (sx / 20 * (xanchorr - (xanchorl) - 40) / (ValueXmax * (seriesList.Count() + 1))) + 0.5 * (sx / 20 * (xanchorr - (xanchorl) - 40) / (ValueXmax * (seriesList.Count() + 1)));
                                        line.Y1 = y;
                                        line.X2 = x + f * (sx / 20 * (xanchorr - (xanchorl) - 40) / (ValueXmax * (seriesList.Count() + 1))) + 0.5 * (sx / 20 * (xanchorr - (xanchorl) - 40) / (ValueXmax * (seriesList.Count() + 1)));
                                        line.Y2 = yanchort;
                                        Console.WriteLine("seria.getX() " + seria.getX() + " cX  " + x + "ijk " + f + "linex " + (x + f * (sx / 20 * (xanchorr - (xanchorl) - 40) / (ValueXmax * (seriesList[ser].Count()))) + 0.5 * (sx / 20 * (xanchorr - (xanchorl) - 40) / (ValueXmax * (seriesList[ser].Count())))));


                                        canGraph.Children.Add(line);

                                    }

                                }
                                f++;
                                i++;
                            }
                        }




                        else if (ChartType == "Pie chart")
                        {

                            // Pie chart as in the other path, with one pie per value name, a
                            // twenty-brush colour list, a different layout and always-centred
                            // labels. GridPieChart.Height is not changed here.
                            Chart1.Visibility = Visibility.Hidden;
                            PieChart.Visibility = Visibility.Visible;
                            PieChart.IsSelected = true;
                            myCanvas.Children.Clear();
                            myCanvas.UpdateLayout();
                            int i = 0;
                            int d = 0;
                            foreach (var item in RowListChart)
                            {


                                int e = 0;
                                int w = 0;
                                foreach (var item2 in item.ItemArray)
                                {
                                    // Same cells as the line chart of this path. X is fixed at 0
                                    // for pies.
                                    if (e > 1 && (RowListChart.IndexOf(item) < RowListChart.Count() - 1))
                                    {

                                        if ((w >= 0) && (w < dv.ToTable().Columns.Count))
                                        {
                                            if (RowListChart.IndexOf(item) == 0)
                                            {
                                                seriesList[w] = new List<seriesLine>();
                                            }

                                            // Zero values are dropped, so they get no slice and no
                                            // label. A series of only zeros leaves an empty canvas
                                            // with no title.
                                            if (Convert.ToDouble(item2) != 0)
                                            {
                                                seriesList[w].Add(new seriesLine(0, Convert.ToDouble(item2), ValY[w], item[1].ToString()));
                                                Console.WriteLine(w.ToString() + "@@@@@@@ 16042017 @@@@@@@@==" + "0" + "  -- " + Convert.ToDouble(item2).ToString() + "RowListChart[1][i]  " + RowListChart[0][e].ToString() + "RowListChart[2][i] " + RowListChart[0][e].ToString() + "item[1] " + item[1].ToString());

                                                labelXMin = RowListChart[0][e].ToString();
                                            }

                                        }
                                        w++;


                                    }
                                    e++;

                                }
                                d++;


                            }

                            // count is the number of value names, one pie each.
                            double count = seriesList.Count();
                            double z = 0;
                            double j = 0;
                            double scaleX = 1;
                            double scaleS = 0;
                            double scaleY = 1;
                            double s1 = 1;

                            // Each pie is sized through the window's Width and Height; the window's own
                            // size is put back once the pies are drawn.
                            double windowWidth = this.Width;
                            double windowHeight = this.Height;
                            // Each pie gets its own canvas on myCanvas. The window's size is
                            // borrowed as the pie size inside the loop.
                            for (int s = 0; s < count; s++)
                            {
                                var myGrid = new Canvas();
                                myCanvas.Children.Add(myGrid);

                                // One pie is 250 px at left 0.5·450 = 225 and top 150. Two pies
                                // are 250 px at left 0 and 450, top 50, since scaleS stays 0.
                                // Three or four pies are 125 px at left 0, 225, 450 and 675, top
                                // 50.
                                if (count <= 1)
                                {
                                    scaleX = 1;
                                    scaleS = 1;
                                    z = 1;
                                    j = 0.5;
                                    scaleY = 1;
                                    s1 = 1;
                                }
                                else if (count <= 2)
                                {
                                    z = 1;
                                    scaleX = 1;
                                    scaleY = 1;
                                    s1 = 1;
                                }
                                else if (count <= 4)
                                {
                                    z = 1;
                                    scaleX = 2;
                                    scaleY = 1;
                                    s1 = 1;
                                }
                                else if (count > 4)
                                {
                                    // More than four pies: each is 125 px, four to a row. z counts
                                    // rows from 0, so pie s sits at left (s mod 4)·225 and top 50
                                    // + 250·z.
                                    scaleX = 2;
                                    scaleS = 2.5;
                                    if (s % 4 == 0 && s != 0)
                                    {
                                        z = z + 1;
                                        j = 0;
                                    }
                                }

                                Console.WriteLine("s1   " + z + " - s/4 " + s / 4 + " s    " + s + "scaleY  " + scaleS + " scaleY * s1 * 100  " + scaleS * z * 100);

                                // Left margin j·450 / scaleX and top margin 100·scaleS·z + 50. j
                                // advances after every pie.
                                myGrid.Margin = new Thickness(j * 450 / (scaleX), (scaleS * z * 100) + 50, 0, 0);
                                j = j + 1;

                                var img = new Image();
                                myGrid.Children.Add(img);

                                // Pie size is 250 / scaleX: 250 px for one or two pies and 125 px
                                // for more. The same chain sets the window's Width and Height,
                                // which the slice code reads until the loop ends.
                                myGrid.Height = this.Height = myGrid.Width = this.Width = this.Height = 250 / scaleX;

                                img.Height = img.Width = this.Width;

                                var imgSource = new DrawingImage();
                                img.Source = imgSource;
                                var drawingGroup = new DrawingGroup();
                                imgSource.Drawing = drawingGroup;

                                Brush brush1 = new LinearGradientBrush(Colors.Blue, Color.FromRgb(204, 204, 255), new System.Windows.Point(0, 0), new System.Windows.Point(1, 1));
                                Brush brush2 = new LinearGradientBrush(Colors.Orange, Color.FromRgb(204, 204, 255), new System.Windows.Point(0, 0), new System.Windows.Point(1, 1));

                                List<Seria> temp = new List<Seria>();
                                List<double> sum = new List<double>();
                                // The first kept point writes the title, number s + 1 and the
                                // value name, 1.4 pie heights down. Every kept point adds its
                                // label and value for the slices.
                                foreach (var seria in seriesList[s])
                                {
                                    if (seriesList[s].IndexOf(seria) == 0)
                                    {
                                        DrawText(myGrid, (s + 1).ToString() + ". " + seria.getLabelValue(), new Point(0, 1.4 * this.Height), 0, 11, HorizontalAlignment.Center, VerticalAlignment.Top);
                                    }
                                    temp.Add(new Seria(seria.getLabelX(), seria.getY()));
                                    sum.Add(seria.getY());

                                }

                                // Twenty gradient brushes, with Aquamarine and Azure each
                                // appearing twice. Slice u takes colorList[u % 20].
                                List<Brush> colorList = new List<Brush>();
                                colorList.Add(new LinearGradientBrush(Colors.Orange, Color.FromRgb(204, 204, 255), new System.Windows.Point(0, 0), new System.Windows.Point(1, 1)));
                                colorList.Add(new LinearGradientBrush(Colors.Aquamarine, Color.FromRgb(204, 204, 255), new System.Windows.Point(0, 0), new System.Windows.Point(1, 1)));
                                colorList.Add(new LinearGradientBrush(Colors.Green, Color.FromRgb(204, 204, 255), new System.Windows.Point(0, 0), new System.Windows.Point(1, 1)));
                                colorList.Add(new LinearGradientBrush(Colors.Yellow, Color.FromRgb(204, 204, 255), new System.Windows.Point(0, 0), new System.Windows.Point(1, 1)));
                                colorList.Add(new LinearGradientBrush(Colors.Red, Color.FromRgb(204, 204, 255), new System.Windows.Point(0, 0), new System.Windows.Point(1, 1)));
                                colorList.Add(new LinearGradientBrush(Colors.Azure, Color.FromRgb(204, 204, 255), new System.Windows.Point(0, 0), new System.Windows.Point(1, 1)));
                                colorList.Add(new LinearGradientBrush(Colors.Beige, Color.FromRgb(204, 204, 255), new System.Windows.Point(0, 0), new System.Windows.Point(1, 1)));
                                colorList.Add(new LinearGradientBrush(Colors.BlueViolet, Color.FromRgb(204, 204, 255), new System.Windows.Point(0, 0), new System.Windows.Point(1, 1)));
                                colorList.Add(new LinearGradientBrush(Colors.Brown, Color.FromRgb(204, 204, 255), new System.Windows.Point(0, 0), new System.Windows.Point(1, 1)));

                                colorList.Add(new LinearGradientBrush(Colors.Cyan, Color.FromRgb(204, 204, 255), new System.Windows.Point(0, 0), new System.Windows.Point(1, 1)));
                                colorList.Add(new LinearGradientBrush(Colors.Plum, Color.FromRgb(204, 204, 255), new System.Windows.Point(0, 0), new System.Windows.Point(1, 1)));
                                colorList.Add(new LinearGradientBrush(Colors.Purple, Color.FromRgb(204, 204, 255), new System.Windows.Point(0, 0), new System.Windows.Point(1, 1)));
                                colorList.Add(new LinearGradientBrush(Colors.DarkKhaki, Color.FromRgb(204, 204, 255), new System.Windows.Point(0, 0), new System.Windows.Point(1, 1)));
                                colorList.Add(new LinearGradientBrush(Colors.Cornsilk, Color.FromRgb(204, 204, 255), new System.Windows.Point(0, 0), new System.Windows.Point(1, 1)));
                                colorList.Add(new LinearGradientBrush(Colors.Chocolate, Color.FromRgb(204, 204, 255), new System.Windows.Point(0, 0), new System.Windows.Point(1, 1)));
                                colorList.Add(new LinearGradientBrush(Colors.Aquamarine, Color.FromRgb(204, 204, 255), new System.Windows.Point(0, 0), new System.Windows.Point(1, 1)));

                                colorList.Add(new LinearGradientBrush(Colors.BlanchedAlmond, Color.FromRgb(204, 204, 255), new System.Windows.Point(0, 0), new System.Windows.Point(1, 1)));
                                colorList.Add(new LinearGradientBrush(Colors.BurlyWood, Color.FromRgb(204, 204, 255), new System.Windows.Point(0, 0), new System.Windows.Point(1, 1)));
                                colorList.Add(new LinearGradientBrush(Colors.Bisque, Color.FromRgb(204, 204, 255), new System.Windows.Point(0, 0), new System.Windows.Point(1, 1)));
                                colorList.Add(new LinearGradientBrush(Colors.Azure, Color.FromRgb(204, 204, 255), new System.Windows.Point(0, 0), new System.Windows.Point(1, 1)));

                                // Shares and angles come from this total, as in the other path:
                                // 360·value / total degrees per slice.
                                var total = sum.Sum();

                                Console.WriteLine("total" + total);
                                Point startPoint = new Point(this.Width / 2, 0);
                                Point endPoint;
                                Point labelLinePoint;
                                Point labelPoint;
                                Point lastLabelLinePoint = new Point();
                                Point lastLabelPoint = new Point();
                                double oldx = this.Width / 2 + 0;
                                double oldy = 0;
                                double newx = 0;
                                double newy = 0;
                                double sta = 0;
                                double lta = 0;
                                double lta1 = 0;

                                Console.WriteLine("DataList" + temp.Count);
                                // Slices run clockwise from the top centre. Chords between edge
                                // points place the labels, exactly as in the other path.
                                for (int u = 0; u < temp.Count; u++)
                                {
                                    string name = temp[u].getAtribut();
                                    double data = temp[u].getValue();
                                    Console.WriteLine("data" + data);
                                    Brush myBrush = colorList[u % colorList.Count];

                                    double ec = (data / total);

                                    var angle = (360) * ec;



                                    // The last slice ends at the top centre, closing the circle. A
                                    // last slice of 360 or 180 degrees has its pointer at the left
                                    // middle.
                                    if (u + 1 == temp.Count)
                                    {
                                        endPoint = new Point(this.Width / 2, 0);
                                        if (angle == 360)
                                        {
                                            labelLinePoint = new Point(this.Width / 4, this.Height / 2);
                                            labelPoint = new Point(0 - this.Width / 4, this.Height / 2);

                                        }

                                        else if (angle == 180)
                                        {
                                            labelLinePoint = new Point(this.Width / 4, this.Height / 2);
                                            labelPoint = new Point(0 - this.Width / 4, this.Height / 2);

                                        }
                                        else if (angle > 180)
                                        {
                                            // For a last slice wider than 180 degrees, the chord
                                            // midpoint lies opposite the slice, so the pointer
                                            // direction is reversed. It runs 100 / scaleX to 180 /
                                            // scaleX px out from the centre.
                                            var h = scaleX * Math.Sqrt(Math.Pow((((this.Width / 2 + oldx) / 2) - (this.Width / 2 + 0)), 2) + Math.Pow(((0 + oldy) / 2 - (this.Height / 2 + 0)), 2));
                                            labelLinePoint = new Point(this.Width / 2 - 100 * (((this.Width / 2 + oldx) / 2) - (this.Width / 2 + 0)) / h, this.Height / 2 - 100 * (((0 + oldy) / 2) - (this.Height / 2 + 0)) / h);
                                            labelPoint = new Point(this.Width / 2 - 180 * (((this.Width / 2 + oldx) / 2) - (this.Width / 2 + 0)) / h, this.Height / 2 - 180 * (((0 + oldy) / 2) - (this.Height / 2 + 0)) / h);

                                            Console.WriteLine("ostatni r >180 " + h + "x " + (this.Width / 2 - 100 * (((this.Width / 2 + oldx) / 2) - (this.Width / 2 + 0)) / h) + "y " + (this.Height / 2 - 100 * (((0 + oldy) / 2) - (this.Height / 2 + 0)) / h) + "oldX " + oldx + "oldY " + oldy);
                                        }
                                        else
                                        {
                                            var h = scaleX * Math.Sqrt(Math.Pow((((this.Width / 2 + oldx) / 2) - (this.Width / 2 + 0)), 2) + Math.Pow(((0 + oldy) / 2 - (this.Height / 2 + 0)), 2));


                                            Console.WriteLine("ostatni r < " + h + "x " + (this.Width / 2 - 100 * (((this.Width / 2 + oldx) / 2) - (this.Width / 2 + 0)) / h) + "y " + (this.Height / 2 - 100 * (((0 + oldy) / 2) - (this.Height / 2 + 0)) / h) + "oldX " + oldx + "oldY " + oldy);
                                            labelLinePoint = new Point(this.Width / 2 + 100 * (((this.Width / 2 + oldx) / 2) - (this.Width / 2 + 0)) / h, this.Height / 2 + 100 * (((0 + oldy) / 2) - (this.Height / 2 + 0)) / h);
                                            labelPoint = new Point(this.Width / 2 + 180 * (((this.Width / 2 + oldx) / 2) - (this.Width / 2 + 0)) / h, this.Height / 2 + 180 * (((0 + oldy) / 2) - (this.Height / 2 + 0)) / h);
                                        }
                                        // Only the last slice draws its own pointer. The others
                                        // are drawn one iteration later from the stored label
                                        // points.
                                        var pointerLine = new Line();
                                        pointerLine.Visibility = Visibility.Visible;
                                        pointerLine.StrokeThickness = 1;

                                        pointerLine.Stroke = Brushes.Black;



                                        pointerLine.X1 = labelLinePoint.X;
                                        pointerLine.Y1 = labelLinePoint.Y;
                                        pointerLine.X2 = labelPoint.X;
                                        pointerLine.Y2 = labelPoint.Y;

                                        myGrid.Children.Add(pointerLine);
                                    }
                                    else
                                    {
                                        // The running end angle in radians gives the edge point (H
                                        // / 2 + sin·H / 2, W / 2 - cos·W / 2), clockwise from the
                                        // top. A first 90 degree slice on a 250 px pie ends at
                                        // (250, 125).
                                        sta = sta + 0.017453292519943295 * angle;
                                        double x1 = Math.Sin(sta) * this.Height / 2 + this.Height / 2;
                                        double y1 = this.Width / 2 - Math.Cos(sta) * this.Width / 2;
                                        endPoint = new Point(x1, y1);



                                        lta = lta + 0.017453292519943295 * angle;

                                        newx = Math.Sin(lta) * this.Height / 2 + 0 + this.Height / 2;
                                        newy = 0 + this.Width / 2 - Math.Cos(lta) * this.Width / 2;


                                        // A half slice that is not last gets a fixed pointer to
                                        // the right of the centre, from 3W / 4 to 5W / 4 at half
                                        // height.
                                        if (angle == 180)
                                        {
                                            labelLinePoint = new Point(this.Width - this.Width / 4, this.Height / 2);
                                            labelPoint = new Point(this.Width + this.Width / 4, this.Height / 2);

                                        }
                                        else if (angle > 180)
                                        {
                                            // A slice wider than 180 degrees that is not last: the
                                            // offset from the centre to the chord midpoint is
                                            // subtracted.
                                            var h = scaleX * Math.Sqrt(Math.Pow(((newx + oldx) / 2 - (this.Width / 2 + 0)), 2) + Math.Pow(((newy + oldy) / 2 - (this.Height / 2 + 0)), 2));
                                            labelLinePoint = new Point(this.Width / 2 - 100 * ((newx + oldx) / 2 - (this.Width / 2 + 0)) / h, this.Height / 2 - 100 * ((newy + oldy) / 2 - (this.Height / 2 + 0)) / h);
                                            labelPoint = new Point(this.Width / 2 - 180 * ((newx + oldx) / 2 - (this.Width / 2 + 0)) / h, this.Height / 2 - 180 * ((newy + oldy) / 2 - (this.Height / 2 + 0)) / h);
                                        }
                                        else
                                        {
                                            var h = scaleX * Math.Sqrt(Math.Pow(((newx + oldx) / 2 - (this.Width / 2 + 0)), 2) + Math.Pow(((newy + oldy) / 2 - (this.Height / 2 + 0)), 2));



                                            Console.WriteLine("nie ostatni r " + h + "x " + Math.Abs(((newx + oldx) / 2 - (this.Width / 2 + 0))) + "y " + Math.Abs(((newy + oldy) / 2 - (this.Height / 2 + 0))) + "H " + this.Height + "W " + this.Width);
                                            labelLinePoint = new Point(this.Width / 2 + 100 * ((newx + oldx) / 2 - (this.Width / 2 + 0)) / h, this.Height / 2 + 100 * ((newy + oldy) / 2 - (this.Height / 2 + 0)) / h);
                                            labelPoint = new Point(this.Width / 2 + 180 * ((newx + oldx) / 2 - (this.Width / 2 + 0)) / h, this.Height / 2 + 180 * ((newy + oldy) / 2 - (this.Height / 2 + 0)) / h);
                                        }


                                        lta1 = lta1 + 0.017453292519943295 * angle;

                                        double newx1 = (1.4) * Math.Sin(lta1) * this.Height / 2 + 0 + this.Height / 2;
                                        double newy1 = 0 + this.Width / 2 - 1.4 * Math.Cos(lta1) * this.Width / 2;
                                    }


                                    oldx = newx;
                                    oldy = newy;
                                    Console.WriteLine("oldX " + oldx.ToString() + "oldY " + oldy.ToString());

                                    // Adds the slice in its brush. A full 360 degree slice gets
                                    // two further pieces in the same brush, because its start and
                                    // end points coincide.
                                    drawingGroup.Children.Add(CreatePathGeometry(myBrush, startPoint, endPoint, angle > 180));
                                    if (angle == 360)
                                    {
                                        startPoint = new Point(this.Width / 2, 0);
                                        endPoint = new Point(0, this.Height / 2);
                                        drawingGroup.Children.Add(CreatePathGeometry(myBrush, startPoint, endPoint, angle > 180));
                                        startPoint = new Point(0, this.Height / 2);
                                        endPoint = new Point(this.Width / 2, this.Height);
                                        drawingGroup.Children.Add(CreatePathGeometry(myBrush, startPoint, endPoint, angle > 180));
                                    }


                                    // Draws the previous slice's pointer. On the first slice both
                                    // stored points are (0, 0), so it has no length.
                                    var line = new Line();
                                    line.Visibility = Visibility.Visible;
                                    line.StrokeThickness = 1;

                                    line.Stroke = Brushes.Black;



                                    line.X1 = lastLabelLinePoint.X;
                                    line.Y1 = lastLabelLinePoint.Y;
                                    line.X2 = lastLabelPoint.X;
                                    line.Y2 = lastLabelPoint.Y;

                                    // Labels are always centred horizontally on labelPoint. They
                                    // go below it in the lower half of the pie and above it
                                    // otherwise.
                                    if ((labelPoint.Y) > this.Height / 2)
                                    {
                                        DrawText(myGrid, name + "\n" + Math.Round(100 * ec, 1) + "%", new Point(labelPoint.X, labelPoint.Y), 0, 10, HorizontalAlignment.Center, VerticalAlignment.Top);
                                    }
                                    else
                                    {
                                        DrawText(myGrid, name + "\n" + Math.Round(100 * ec, 1) + "%", new Point(labelPoint.X, labelPoint.Y), 0, 10, HorizontalAlignment.Center, VerticalAlignment.Bottom);
                                    }
                                    myGrid.Children.Add(line);

                                    // The next slice starts at this one's end, and the label
                                    // points are kept for the pointer drawn next iteration.
                                    startPoint = endPoint;
                                    lastLabelLinePoint = labelLinePoint;
                                    lastLabelPoint = labelPoint;

                                }
                            }
                            this.Width = windowWidth;
                            this.Height = windowHeight;
                        }
                        Console.WriteLine(ValueXmax.ToString() + " " + ValueYmax.ToString() + " " + ValueXmin.ToString() + " " + ValueYmin.ToString());

                        // Rysowanie osi po transformacjach
                        PrepareTransformations(dxmin, dxmax, dymin, dymax, xanchorl, xanchorr, yanchort, yanchorb);


                        // The same tick rules as in the other path: numeric X ticks every 20 px,
                        // drawn only when the final ValueXisNumeric and XaxeIsNumeric agree.
                        if ((ValueXisNumeric) && (XaxeIsNumeric.IsChecked == true))
                        {

                            for (double xt = xanchorl + 40 - dx; xt <= (xanchorr) - 40; xt += dx)
                            {

                                var a3 = new Point(
                                    (xt) + 40,
                                    ((yanchort) - 5));
                                var b3 = new Point(
                                    (xt) + 40,
                                    (yanchort));
                                lineGeometry.Children.Add(
                                   new LineGeometry(WtoD(a3), WtoD(b3)));

                                // With a negative ValueXmin, each label adds it back so it reads
                                // the X value plotted under the tick.
                                if (ValueXmin < 0)
                                {

                                    DrawText(canGraph, ((xt - 40) * Math.Ceiling((ValueXmax - ValueXmin) / xanchorr) / sx + ValueXmin).ToString(), new Point(WtoD(a3).X, WtoD(a3).Y + 1), -45, 11, HorizontalAlignment.Center, VerticalAlignment.Top);

                                }
                                else
                                {
                                    DrawText(canGraph, ((xt - 40) / sx).ToString(), new Point(WtoD(a3).X, WtoD(a3).Y + 1), -45, 11, HorizontalAlignment.Center, VerticalAlignment.Top);


                                }




                            }

                        }
                        // The axis Path goes on top of the series already on canGraph.
                        Path pathGridX = new Path();
                        pathGridX.StrokeThickness = 1;
                        pathGridX.Stroke = Brushes.Black;
                        pathGridX.Data = lineGeometry;
                        canGraph.Children.Add(pathGridX);

                        GeometryGroup lineGeometry2 = new GeometryGroup();

                        //Y axe
                        pointw = new Point(xanchorl + 40, yanchorb - 20);
                        // The Y axis is added to lineGeometry, the group pathGridX displays, at x
                        // 80 from y 20 down to yanchort.
                        points = new Point(xanchorl + 40, yanchort);

                        lineGeometry.Children.Add(
                            new LineGeometry(WtoD(pointw), WtoD(points)));

                        // Y ticks go every 20 px from the X axis up to y 20, labelled in steps of
                        // precisionY, with ValueYmin added back when it is negative.
                        for (double yt = yanchort; yt >= yanchorb - 20; yt -= 20)
                        {

                            var a3 = new Point(
                                xanchorl + 40,
                                (yt));
                            var b3 = new Point(
                                xanchorl + 5 + 40,
                                (yt));
                            lineGeometry.Children.Add(
                               new LineGeometry(WtoD(a3), WtoD(b3)));

                            if (ValueYmin < 0)
                            {
                                DrawText(canGraph, ((yanchort - yt) / sy + ValueYmin).ToString(),
                                new Point(WtoD(a3).X - 1, WtoD(a3).Y), 0, 11, HorizontalAlignment.Right, VerticalAlignment.Center);

                            }
                            else
                            {
                                DrawText(canGraph, ((yanchort - yt) / sy).ToString(),
                               new Point(WtoD(a3).X - 1, WtoD(a3).Y), 0, 11, HorizontalAlignment.Right, VerticalAlignment.Center);
                                Console.WriteLine("01032017" + ((yanchort - yt) * Math.Ceiling(((ValueYmax - ValueYmin) / yanchort)) / sy).ToString()
                                + "/" + yt.ToString());
                            }



                        }
                        Path pathGridY = new Path();
                        pathGridY.StrokeThickness = 1;
                        pathGridY.Stroke = Brushes.Black;
                        pathGridY.Data = lineGeometry2;
                        canGraph.Children.Add(pathGridY);

                        // A faint pink line at yanchort + sy·ValueYmin marks Y = 0 when values go
                        // below zero.
                        if (ValueYmin < 0)
                        {
                            PointCollection col = new PointCollection();

                            col.Add(new Point(xanchorl + 40, yanchort + sy * (ValueYmin)));
                            col.Add(new Point(xanchorr, yanchort + sy * (ValueYmin)));
                            Polyline pol = new Polyline();
                            pol.StrokeThickness = 0.5;
                            pol.Stroke = Brushes.LightPink;
                            pol.Opacity = 0.5;

                            pol.Points = col;
                            canGraph.Children.Add(pol);

                        }
                        // A faint pink vertical line at 80 - sx·ValueXmin marks X = 0 when X goes
                        // below zero.
                        if (ValueXmin < 0)
                        {
                            PointCollection col = new PointCollection();

                            col.Add(new Point(xanchorl + 40 - sx * (ValueXmin), yanchorb));
                            col.Add(new Point(xanchorl + 40 - sx * (ValueXmin), yanchort));
                            Polyline pol = new Polyline();
                            pol.StrokeThickness = 0.5;
                            pol.Stroke = Brushes.LightPink;
                            pol.Opacity = 0.5;

                            pol.Points = col;
                            canGraph.Children.Add(pol);

                        }

                        // The report name goes in 15 pt text at half of xanchorr along the top of
                        // the chart.
                        Point labeledPoint = WtoD(new Point(xanchorr / 2, 0));
                        DrawText(canGraph, currentReport.ReportName, labeledPoint, 0, 15, HorizontalAlignment.Center, VerticalAlignment.Top);


                    }
                }
                catch (Exception e)
                {
                    // Every exception thrown inside the try lands here. Its message is shown, and
                    // the canvases keep whatever had been drawn before it.
                    MessageBox.Show(e.Message);
                }
            }


        }
    }
}
