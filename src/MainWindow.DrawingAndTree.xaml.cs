/*
 * Draws rotated text labels and point markers on the graph canvas, handles zoom and point picking,
 * exports grid rows to a tab-separated file and builds the report directory tree and folder pane
 * from the database. Mouse handlers search DataPoints through FindDataPoint, and canGraph_MouseUp
 * reuses one ellipse and one label. RefreshTree reloads MIVOLIX_Hierarchy_List, rebuilds nodesList
 * under the first MyTreeModel item with a positive Id and then calls RefreshContentOfDirectory.
 * The new-directory handlers save one row and add it to the same nodesList and hierarchy list
 * without a reload, so the parent node must already be in nodesList.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Shapes;
using System.ComponentModel;
using Microsoft.Win32;
using System.Data;
using System.Data.SqlClient;

using System.Collections.ObjectModel;

namespace Reports
{
    public partial class MainWindow : Window, INotifyPropertyChanged
    {
        // Prepare the mapping transformations.
        private void PrepareTransformations(
            double wxmin, double wxmax, double wymin, double wymax,
            double dxmin, double dxmax, double dymin, double dymax)
        {
            // Make the matrix.
            WtoDMatrix = Matrix.Identity;
            // WPF Matrix operations append, so a world point is shifted to the world origin,
            // scaled and then shifted to the device origin. Example: world x 0..10 onto device x
            // 0..200 gives sx = 20, so world x 5 maps to (5 - 0) * 20 + 0 = 100.
            WtoDMatrix.Translate(-wxmin, -wymin);
            double sx = (dxmax - dxmin) / (wxmax - wxmin);
            // If dymax is below dymin, sy is negative and the y axis is flipped, so larger world y
            // values land higher on the canvas.
            double sy = (dymax - dymin) / (wymax - wymin);
            WtoDMatrix.Scale(sx, sy);
            WtoDMatrix.Translate(dxmin, dymin);

            // Make the inverse matrix.
            DtoWMatrix = WtoDMatrix;
            // Matrix is a struct, so the assignment above copies it and inverting the copy leaves
            // WtoDMatrix unchanged.
            DtoWMatrix.Invert();
        }

        // World to device.
        private Point WtoD(Point point)
        {
            return point;
        }

        // Device to world.
        private Point DtoW(Point point)
        {
            return point;
        }

        // Draw rotated text.
        private void DrawText(Canvas can, string text, Point location,
           double angle, double font_size,
           HorizontalAlignment halign, VerticalAlignment valign)
        {
            // The label must be added to the canvas before it is measured, and its position is set
            // from DesiredSize after measuring.
            Label lbl = new Label();
            lbl.Content = text;
            lbl.FontSize = font_size;
            can.Children.Add(lbl);
            // A rotation is set as a LayoutTransform rather than a RenderTransform, so DesiredSize
            // below reflects the rotated bounds and alignment uses the turned box.
            if (angle != 0)
                lbl.LayoutTransform = new RotateTransform(angle);
            lbl.Measure(new Size(Double.MaxValue, Double.MaxValue));
            // location is an anchor. Center moves the label left by half its width and Right by
            // its full width. Example: a 40-pixel-wide label centred at x = 100 gets Left = 80.
            // Left or Stretch leave x unchanged.
            double x = location.X;
            if (halign == HorizontalAlignment.Center)
                x -= lbl.DesiredSize.Width / 2;
            else if (halign == HorizontalAlignment.Right)
                x -= lbl.DesiredSize.Width;
            Canvas.SetLeft(lbl, x);

            // Vertical anchoring follows the same rule: Center moves up by half the height, Bottom
            // by the full height, and Top or Stretch leave y as given.
            double y = location.Y;
            if (valign == VerticalAlignment.Center)
                y -= lbl.DesiredSize.Height / 2;
            else if (valign == VerticalAlignment.Bottom)
                y -= lbl.DesiredSize.Height;
            Canvas.SetTop(lbl, y);
        }

        /// <summary>
        /// Places a label exactly like DrawText: it is added to the canvas, optionally rotated by a
        /// layout transform, measured without limits and shifted by its size according to the
        /// alignments.
        /// </summary>
        private void DrawTextCake(Canvas can, string text, Point location,
            double angle, double font_size,
            HorizontalAlignment halign, VerticalAlignment valign)
        {
            Label lbl = new Label();
            lbl.Content = text;
            lbl.FontSize = font_size;
            can.Children.Add(lbl);

            if (angle != 0)
                lbl.LayoutTransform = new RotateTransform(angle);

            // Measuring with unlimited space gives the label's natural size, which the alignment
            // offsets below use.
            lbl.Measure(new Size(Double.MaxValue, Double.MaxValue));
            double x = location.X;
            if (halign == HorizontalAlignment.Center)
                x -= lbl.DesiredSize.Width / 2;
            else if (halign == HorizontalAlignment.Right)
                x -= lbl.DesiredSize.Width;
            Canvas.SetLeft(lbl, x);

            double y = location.Y;
            if (valign == VerticalAlignment.Center)
                y -= lbl.DesiredSize.Height / 2;
            else if (valign == VerticalAlignment.Bottom)
                y -= lbl.DesiredSize.Height;
            Canvas.SetTop(lbl, y);
        }


        // Update the zoom of the graph canvas.
        private void sliZoom_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // ValueChanged can fire while the XAML is still loading, before lblZoom and canGraph
            // exist, so the handler does nothing until the window is initialized.
            if (!this.IsInitialized) return;

            lblZoom.Content = sliZoom.Value.ToString() + "%";
            // The slider value is a percentage. Example: 150 gives a scale of 1.5 on both axes.
            double scale = sliZoom.Value / 100;

            // A LayoutTransform makes the parent layout see the scaled size, so surrounding
            // scrolling follows the zoom.
            canGraph.LayoutTransform = new ScaleTransform(scale, scale);
        }

        private void sliPrecisionY_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Same initialization guard as the zoom slider.
            if (!this.IsInitialized) return;

            // The slider value is not read here. Both canvases are only invalidated and laid out
            // again at once, so whatever draws them can pick up the new setting.
            canGraph.InvalidateVisual();
            canGraph.UpdateLayout();
            canLabeling.InvalidateVisual();
            canLabeling.UpdateLayout();
        }

        private void canGraph_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // Find the mouse location.
            Point mouse_loc = e.GetPosition(canGraph);
            // FindDataPoint signals "no point" with data_set = -1, which ends the handler without
            // moving the marker.
            int data_set, point_num;
            FindDataPoint(mouse_loc, out data_set, out point_num);
            if (data_set < 0) return;
            Point pt = DataPoints[data_set][point_num];

            // Create the ellipse if necessary.
            if (DataEllipse == null)
            {
                // The ellipse is created once and then only moved and restroked on later clicks,
                // so at most one marker stays on the canvas.
                DataEllipse = new Ellipse();
                DataEllipse.Fill = null;
                DataEllipse.StrokeThickness = 1;
                DataEllipse.Width = 7;
                DataEllipse.Height = 7;
                canGraph.Children.Add(DataEllipse);
            }
            // The marker takes the brush of the data set it belongs to, so DataBrushes needs an
            // entry for every index of DataPoints.
            DataEllipse.Stroke = DataBrushes[data_set];
            // The 7-pixel circle is offset by 3 pixels so it sits around the picked point.
            Canvas.SetLeft(DataEllipse, pt.X - 3);
            Canvas.SetTop(DataEllipse, pt.Y - 3);

            // Create the label if necessary.
            if (DataLabel == null)
            {
                // Like the ellipse, one label is created and reused for every click.
                DataLabel = new Label();
                DataLabel.FontSize = 12;
                canGraph.Children.Add(DataLabel);
            }
            Point loc = DtoW(pt);
            // The coordinates are formatted with one decimal place.
            DataLabel.Content = "(" + loc.X.ToString("0.0") + ", " + loc.Y.ToString("0.0") + ")";
            // The label has to be measured after its text changes, because its height is used to
            // place it above the point.
            DataLabel.Measure(new Size(Double.MaxValue, Double.MaxValue));
            // The label goes 4 pixels to the right of the point, with its bottom edge level with
            // the point.
            Canvas.SetLeft(DataLabel, pt.X + 4);
            Canvas.SetTop(DataLabel, pt.Y - DataLabel.DesiredSize.Height);
        }

        private void canGraph_MouseMove(object sender, MouseEventArgs e)
        {
            Point mouse_loc = e.GetPosition(canGraph);
            int data_set, point_num;
            // The same 4-pixel hit test as a click, so the arrow cursor shows exactly where a
            // click would select a point.
            FindDataPoint(mouse_loc, out data_set, out point_num);
            if (data_set < 0)
                canGraph.Cursor = null;
            else
                canGraph.Cursor = Cursors.UpArrow;
        }

        // Finds the first plotted point within 4 pixels of the location.
        private void FindDataPoint(Point location, out int data_set, out int point_number)
        {
            // The loop variables are the out parameters themselves, so an early return leaves them
            // at the indices of the match.
            for (data_set = 0; data_set < DataPoints.Length; data_set++)
            {
                // Data sets that are null are skipped, so DataPoints may hold empty slots.
                if (DataPoints[data_set] == null) continue;
                for (point_number = 0; point_number < DataPoints[data_set].Count; point_number++)
                {
                    // Point minus Point gives a Vector whose Length is the straight-line distance,
                    // and the limit is inclusive. Example: point (10,10) and mouse (13,12) are
                    // about 3.6 apart, a hit. The earliest set, then the earliest point, wins.
                    if ((DataPoints[data_set][point_number] - location).Length <= 4) return;
                }
            }
            // Reached only when nothing is within range. Both outputs become -1, which callers
            // test through data_set.
            data_set = -1;
            point_number = -1;
        }


        private void GroupOfReportsList_Click(object sender, RoutedEventArgs e)
        {
             // On checking, the whole hierarchy list is loaded as the item source and the grouping
             // tab is shown and selected. On unchecking, the tab is hidden and the directory tab
             // is selected instead.
             if (GroupOfReportsListCheck.IsChecked)
             {
                 GroupsOfReportsList.ItemsSource = new ReportQueryEntities2().MIVOLIX_Hierarchy_List.ToList();
                 GroupingOfReports.Visibility = Visibility.Visible;
                 GroupingOfReports.IsSelected = true;
             }
             else
             {
                 GroupingOfReports.Visibility = Visibility.Collapsed;
                 GroupingOfReports.IsSelected = false;
                 ListofDirectories.IsSelected = true;
             }
         }

        private void btnExport_Click(object sender, RoutedEventArgs e)
        {
            // The filter and default name suggest an .xls file, but ExportToFile writes
            // tab-separated text.
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.Filter = "Excel Documents (*.xls)|*.xls";
            dialog.FileName = "export.xls";
            // ShowDialog returns a nullable bool, so comparing with true treats both cancel
            // (false) and null as "do not export".
            if (dialog.ShowDialog() == true)
            {
                ExportToFile(dglista, dialog.FileName);
                MessageBox.Show("Successfully exported.");
            }
        }
        
        private void IntegratedWindowsAuthenticationChecked(object sender, RoutedEventArgs e)
        {
            // With integrated authentication the user and password boxes are emptied and disabled.
            // Unchecking only enables them again and does not bring the old values back.
            ReportUserTxtBox.IsEnabled = false;
            ReportPassswordTxtBox.IsEnabled = false;
            ReportUserTxtBox.Text = "";
            ReportPassswordTxtBox.Password = "";
        }

        private void IntegratedWindowsAuthenticationUnchecked(object sender, RoutedEventArgs e)
        {
            ReportUserTxtBox.IsEnabled = true;
            ReportPassswordTxtBox.IsEnabled = true;
        }



        private void ExportToFile(DataGrid dgv, string filename)
            {
                string stOutput = "";
                // Export titles:
                string sHeaders = "";

                // Column 0 is left out of both the header line and the data lines, and every field
                // is followed by a tab, including the last one.
                for (int j = 1; j < dgv.Columns.Count; j++)
                    sHeaders = sHeaders + Convert.ToString(dgv.Columns[j].Header) + "\t";
                stOutput = stOutput + sHeaders + "\r\n";
                // Export data.
                foreach (System.Data.DataRowView dr in dgv.Items)
                {
                    string stLine = "";
                    for (int k = 1; k < dgv.Columns.Count; k++)
                    {
                        stLine = stLine + dr.Row.ItemArray[k].ToString() + "\t";
                    }
                    stOutput = stOutput + stLine + "\r\n";
                }
                // The text is encoded with code page 1254 and written as raw bytes.
                var encoding = Encoding.GetEncoding(1254);
                byte[] output = encoding.GetBytes(stOutput);
                // FileMode.Create replaces an existing file of the same name.
                FileStream fs = new FileStream(filename, FileMode.Create);
                BinaryWriter bw = new BinaryWriter(fs);
                bw.Write(output, 0, output.Length);
                bw.Flush();
                bw.Close();
                fs.Close();
            }


        public void RefreshTree()
        {
            // The current selection is kept so that, after the rebuild, the node with that Id is
            // created expanded.
            Int64 selectedID = Convert.ToInt64(MIVOLIX_catalogHierarchy.SelectedValue);
            // The first top-level item with a positive Id is reused as the tree root. Its children
            // are cleared rather than the item being replaced, so a binding to MyTreeModel keeps
            // the same object. First throws if no such item exists.
            NodeViewModel root = MyTreeModel.Items.First(delegate(NodeViewModel i) { return i.Id > 0; });
            root.Children.Clear();
            MIVOLIX_Hierarchy_List.Clear();
            // nodesList must still hold an entry with a positive Id here, or First throws before
            // the list is cleared.
            nodesList.First(delegate(NodeViewModel gNode) { return gNode.Id > 0; }).Children.Clear();
            nodesList.Clear();
            
            // The hierarchy is read again from the database each time, and Gid and GparentId are
            // converted to Int64 for the rest of the method.
            using (ReportQueryEntities2 c = new ReportQueryEntities2())
            {
                foreach (var item in c.MIVOLIX_Hierarchy_List)
                {
                    MIVOLIX_Hierarchy_List.Add(new MIVOLIX_Hierarchy(Convert.ToInt64(item.Gid), item.Gname, Convert.ToInt64(item.GparentId)));
                }
            }

            // Hier is a table copy of every hierarchy entry and serves as the outer side of the
            // level-by-level join below.
            DataTable Hier = new DataTable();
            Hier.Columns.Add("Gid", typeof(Int64));
            Hier.Columns.Add("Gname", typeof(string));
            Hier.Columns.Add("GparentId", typeof(Int64));
            Hier.Columns.Add("level", typeof(Int64));

            foreach (MIVOLIX_Hierarchy itemMIVOLIX_Hierarchy in MIVOLIX_Hierarchy_List)
            {
                DataRow dr = Hier.NewRow();
                dr["Gid"] = itemMIVOLIX_Hierarchy.Gid;
                dr["Gname"] = itemMIVOLIX_Hierarchy.Gname;
                dr["GparentId"] = itemMIVOLIX_Hierarchy.GparentId;
                dr["level"] = 0;
                Hier.Rows.Add(dr);
            }

            // Entries with GparentId 0 are the top level. They go into Final at level 0 and get no
            // node of their own, because root stands for them.
            var dhier = from itemsHier in MIVOLIX_Hierarchy_List
                        where itemsHier.GparentId == 0
                        select new { Gid = itemsHier.Gid, Gname = itemsHier.Gname, GparentId = itemsHier.GparentId, level = 1 };

            DataTable Final = new DataTable();
            Final.Columns.Add("Gid", typeof(Int64));
            Final.Columns.Add("Gname", typeof(string));
            Final.Columns.Add("GparentId", typeof(Int64));
            Final.Columns.Add("GparentName", typeof(string));
            Final.Columns.Add("level", typeof(Int64));

            foreach (var item in dhier)
            {
                DataRow dr = Final.NewRow();
                dr["Gid"] = item.Gid;
                dr["Gname"] = item.Gname;
                dr["GparentId"] = item.GparentId;
                dr["GparentName"] = "-";
                dr["level"] = 0;
                Final.Rows.Add(dr);

                // The existing root node is added once per top-level row rather than building a
                // new node, so level-1 children are found and hung under it through its Id.
                nodesList.Add(root);
                Console.WriteLine("listNode " + item.Gname);
            }
            long level = 0;
            long CountRows = 0;
            // Each pass joins Hier with the Final rows of the previous level, so one generation is
            // found per pass. Example: A(1, parent 0), B(2, parent 1), C(3, parent 2): pass 1
            // finds B, pass 2 finds C, pass 3 finds nothing and stops with level = 3.
            do
            {
                level++;
                // The query is deferred and is enumerated twice, once by Count and once by the
                // foreach. Rows added during the foreach carry the current level, so the level - 1
                // filter does not match them in the same pass.
                var IndicateInputs = from itemsInputDT in Hier.AsEnumerable()
                                     join itemSub in Final.AsEnumerable() on itemsInputDT.Field<Int64>("GparentId") equals itemSub.Field<Int64>("Gid")
                                     where itemSub.Field<Int64>("level") == level - 1
                                     select new
                                     {
                                         Gid = itemsInputDT.Field<Int64>("Gid"),
                                         Gname = itemsInputDT.Field<String>("Gname"),
                                         GparentId = itemsInputDT.Field<Int64>("GparentId"),
                                         GparentName = itemSub.Field<String>("Gname"),
                                         level = level
                                     };
                // The loop stops on the first pass that adds no rows. An entry whose parent chain
                // never reaches a top-level entry is never added to the tree.
                CountRows = IndicateInputs.Count();
                
                foreach (var itemInd in IndicateInputs)
                {
                    DataRow dr = Final.NewRow();
                    dr["Gid"] = itemInd.Gid;
                    dr["Gname"] = itemInd.Gname;
                    dr["GparentId"] = itemInd.GparentId;
                    dr["GparentName"] = itemInd.GparentName;
                    dr["level"] = itemInd.level;
                    Final.Rows.Add(dr);

                    // Expand not equal to current expand
                    if (itemInd.Gid == selectedID || itemInd.GparentId == 1)
                    {
                        // A node is created expanded if it was the selected node or if its
                        // parent's Id is 1. All other nodes are created collapsed.
                        nodesList.Add(new NodeViewModel { Id = itemInd.Gid, Name = itemInd.Gname, Edit = false, Expand = true, Children = new ObservableCollection<NodeViewModel>() });
                    }
                    else
                    {
                        nodesList.Add(new NodeViewModel { Id = itemInd.Gid, Name = itemInd.Gname, Edit = false, Expand = false, Children = new ObservableCollection<NodeViewModel>() });
                    }

                    // The parent must already be in nodesList, or Find returns null and this
                    // throws. Working one level at a time adds every parent before its children;
                    // the first level depends on root carrying the matching Id.
                    nodesList.Find(gNode => gNode.Id == itemInd.GparentId).Children.Add(nodesList.Last());
                }
 
            } while (CountRows > 0);

            // These lines only write diagnostics. Name.Count() counts the characters of the name,
            // and level - 1 is the number of passes that found rows (2 in the A, B, C example).
            foreach (var MyTreeModelItems in MyTreeModel.Items)
            {
                Console.WriteLine((level - 1).ToString() + " mytreemodel" + MyTreeModelItems.Name.Count().ToString());
            }
            Console.WriteLine(MyTreeModel.Items.Count());                        

            // The folder pane is rebuilt from the freshly loaded list before both controls are
            // laid out again.
            RefreshContentOfDirectory();
            MIVOLIX_contentOfDirectory.UpdateLayout();
            MIVOLIX_catalogHierarchy.UpdateLayout();
        }

        // The combined list is rebuilt from the folders and reports in memory and the displayed
        // folder is listed again, so the pane shows what the tree holds.
        private void RefreshContentOfDirectory()
        {
            // Keys get the prefix "2" for directories and "1" for reports, so a directory and a
            // report with the same number get different keys. Example: Gid 5 becomes "25" and
            // report 5 becomes "15".
            unionDirRepListsInDirectory.Clear();
            foreach (MIVOLIX_Hierarchy node in MIVOLIX_Hierarchy_List)
            {
                unionDirRepListsInDirectory.Add(new UnionDirRepLists("2" + node.Gid.ToString(), 2, node.Gid, node.Gname, null, null, node.GparentId));
            }
            foreach (ReportsList r in ReportListInMemory)
            {
                // The report's group Id becomes the entry's parent, so reports appear inside their
                // directory. Convert.ToInt16 throws OverflowException for group Ids above the
                // Int16 range.
                unionDirRepListsInDirectory.Add(new UnionDirRepLists("1" + r.Id.ToString(), 1, r.Id, r.ReportName, r.Property, r.Description, Convert.ToInt16(r.IdGroupOfReports)));
            }
            // Only entries whose parent is the displayed directory are shown.
            MIVOLIX_contentOfDirectory.ItemsSource = unionDirRepListsInDirectory.FindAll(gNode => gNode.ParentID == currentDispayedDirectoryID);
        }


        /// <summary>
        /// Rebuilds the tree the same way as RefreshTree, but every node and the root are set to
        /// expanded. It does not rebuild the folder pane.
        /// </summary>
        private void ExpandAllDirTree_Click(object sender, RoutedEventArgs e)
        {
            Int64 selectedID = Convert.ToInt64(MIVOLIX_catalogHierarchy.SelectedValue);
            NodeViewModel root = MyTreeModel.Items.First(delegate(NodeViewModel i) { return i.Id > 0; });
            root.Children.Clear();
            // RefreshTree never sets root.Expand, so the root stays expanded after this until
            // something else changes it.
            root.Expand = true;
            MIVOLIX_Hierarchy_List.Clear();
            nodesList.First(delegate(NodeViewModel gNode) { return gNode.Id > 0; }).Children.Clear();
            nodesList.Clear();

            using (ReportQueryEntities2 c = new ReportQueryEntities2())
            {
                foreach (var item in c.MIVOLIX_Hierarchy_List)
                {
                    MIVOLIX_Hierarchy_List.Add(new MIVOLIX_Hierarchy(Convert.ToInt64(item.Gid), item.Gname, Convert.ToInt64(item.GparentId)));
                }
            }

            DataTable Hier = new DataTable();
            Hier.Columns.Add("Gid", typeof(Int64));
            Hier.Columns.Add("Gname", typeof(string));
            Hier.Columns.Add("GparentId", typeof(Int64));
            Hier.Columns.Add("level", typeof(Int64));

            foreach (MIVOLIX_Hierarchy itemMIVOLIX_Hierarchy in MIVOLIX_Hierarchy_List)
            {
                DataRow dr = Hier.NewRow();
                dr["Gid"] = itemMIVOLIX_Hierarchy.Gid;
                dr["Gname"] = itemMIVOLIX_Hierarchy.Gname;
                dr["GparentId"] = itemMIVOLIX_Hierarchy.GparentId;
                dr["level"] = 0;
                Hier.Rows.Add(dr);
            }

            var dhier = from itemsHier in MIVOLIX_Hierarchy_List
                        where itemsHier.GparentId == 0
                        select new { Gid = itemsHier.Gid, Gname = itemsHier.Gname, GparentId = itemsHier.GparentId, level = 1 };

            DataTable Final = new DataTable();
            Final.Columns.Add("Gid", typeof(Int64));
            Final.Columns.Add("Gname", typeof(string));
            Final.Columns.Add("GparentId", typeof(Int64));
            Final.Columns.Add("GparentName", typeof(string));
            Final.Columns.Add("level", typeof(Int64));

            foreach (var item in dhier)
            {
                DataRow dr = Final.NewRow();
                dr["Gid"] = item.Gid;
                dr["Gname"] = item.Gname;
                dr["GparentId"] = item.GparentId;
                dr["GparentName"] = "-";
                dr["level"] = 0;
                Final.Rows.Add(dr);

                nodesList.Add(root);
                Console.WriteLine("listNode " + item.Gname);
            }
            long level = 0;
            long CountRows = 0;
            do
            {
                level++;
                var IndicateInputs = from itemsInputDT in Hier.AsEnumerable()
                                     join itemSub in Final.AsEnumerable() on itemsInputDT.Field<Int64>("GparentId") equals itemSub.Field<Int64>("Gid")
                                     where itemSub.Field<Int64>("level") == level - 1
                                     select new
                                     {
                                         Gid = itemsInputDT.Field<Int64>("Gid"),
                                         Gname = itemsInputDT.Field<String>("Gname"),
                                         GparentId = itemsInputDT.Field<Int64>("GparentId"),
                                         GparentName = itemSub.Field<String>("Gname"),
                                         level = level
                                     };
                CountRows = IndicateInputs.Count();

                foreach (var itemInd in IndicateInputs)
                {
                    DataRow dr = Final.NewRow();
                    dr["Gid"] = itemInd.Gid;
                    dr["Gname"] = itemInd.Gname;
                    dr["GparentId"] = itemInd.GparentId;
                    dr["GparentName"] = itemInd.GparentName;
                    dr["level"] = itemInd.level;
                    Final.Rows.Add(dr);

                    // Expand not equal to current expand
                    if (itemInd.Gid == selectedID || itemInd.GparentId == 1)
                    {
                        nodesList.Add(new NodeViewModel { Id = itemInd.Gid, Name = itemInd.Gname, Edit = false, Expand = true, Children = new ObservableCollection<NodeViewModel>() });
                    }
                    else
                    {
                        nodesList.Add(new NodeViewModel { Id = itemInd.Gid, Name = itemInd.Gname, Edit = false, Expand = true, Children = new ObservableCollection<NodeViewModel>() });
                    }

                    nodesList.Find(gNode => gNode.Id == itemInd.GparentId).Children.Add(nodesList.Last());
                }

            } while (CountRows > 0);

            foreach (var MyTreeModelItems in MyTreeModel.Items)
            {
                Console.WriteLine((level - 1).ToString() + " mytreemodel" + MyTreeModelItems.Name.Count().ToString());
            }
            Console.WriteLine(MyTreeModel.Items.Count());

            MIVOLIX_contentOfDirectory.UpdateLayout();
            MIVOLIX_catalogHierarchy.UpdateLayout();
        }


        private void CollapseAllDirTree_Click(object sender, RoutedEventArgs e)
        {
            // The collapse comes from the rebuild: RefreshTree creates nodes collapsed except the
            // selected node and the children of Id 1.
            RefreshTree();

            MIVOLIX_contentOfDirectory.UpdateLayout();
        }

        private void NewDirecory_Click(object sender, RoutedEventArgs e)
        {
            // A tree selection is required because the new directory becomes a child of the
            // selected node.
            if (MIVOLIX_catalogHierarchy.SelectedValue != null)
            {
                Int64 parentID = Convert.ToInt64(MIVOLIX_catalogHierarchy.SelectedValue);
                Console.WriteLine("parentID" + parentID.ToString());
                using (ReportQueryEntities2 report_query = new ReportQueryEntities2())
                {
                    MIVOLIX_Hierarchy_List NewDirectory = new MIVOLIX_Hierarchy_List();
                    NewDirectory.Gname = "New Directory";
                    // Convert.ToInt32 throws OverflowException if the parent Id exceeds the Int32
                    // range.
                    NewDirectory.GparentId = Convert.ToInt32(parentID);
                    NewDirectory.PropertyInt = null;
                    NewDirectory.PropertyString = null;
                    report_query.MIVOLIX_Hierarchy_List.Add(NewDirectory);
                    // Gid is read only after SaveChanges, so the node and the list entry use the
                    // key assigned when the row was saved.
                    report_query.SaveChanges();
                    MIVOLIX_Hierarchy_List.Add(new MIVOLIX_Hierarchy(Convert.ToInt64(NewDirectory.Gid), NewDirectory.Gname, Convert.ToInt64(NewDirectory.GparentId)));
                    // Edit = true puts the new node straight into name editing, and Expand = true
                    // opens it.
                    NodeViewModel newNode = new NodeViewModel
                    {
                        Id = NewDirectory.Gid,
                        Name = "New Directory",
                        Edit = true,
                        Expand = true,
                        Children = new ObservableCollection<NodeViewModel>()
                    };
                        
                    // The parent must be in nodesList, or Find returns null and this throws. The
                    // parent is also expanded so the new child is visible.
                    nodesList.Find(gNode => gNode.Id == parentID).Children.Add(newNode);
                    nodesList.Find(gNode => gNode.Id == parentID).Expand = true;
                    // Adding the node to nodesList lets it be found as a parent for directories
                    // created under it later, without a reload.
                    nodesList.Add(newNode);
                    Console.WriteLine("expanded?" + nodesList.Find(gNode => gNode.Id == parentID).Expand + nodesList.Find(gNode => gNode.Id == parentID).Name);
                    // The folder pane is rebuilt so the new directory shows there if its parent is
                    // the displayed directory.
                    RefreshContentOfDirectory();
                }
            }
            else
            {
                MessageBox.Show("Please select the node first!");
            }
        }


        private void NewDirectoryContentofDirectory_Click(object sender, RoutedEventArgs e)
        {
            // The parent is the directory shown in the content pane, not the tree selection, so no
            // selection is needed.
            Int64 parentID = Convert.ToInt64(currentDispayedDirectoryID);
            using (ReportQueryEntities2 report_query = new ReportQueryEntities2())
            {
                MIVOLIX_Hierarchy_List NewDirectory = new MIVOLIX_Hierarchy_List();
                NewDirectory.Gname = "New Directory";
                NewDirectory.GparentId = Convert.ToInt32(parentID);
                NewDirectory.PropertyInt = null;
                NewDirectory.PropertyString = null;
                report_query.MIVOLIX_Hierarchy_List.Add(NewDirectory);
                report_query.SaveChanges();
                
                // New dir node is added in treeView model
                NodeViewModel newNode = new NodeViewModel
                {
                    Id = NewDirectory.Gid,
                    Name = "New Directory",
                    Edit = false,
                    Expand = false,
                    Children = new ObservableCollection<NodeViewModel>()
                };
                
                // The displayed directory must be in nodesList, or Find returns null and this
                // throws.
                nodesList.Find(gNode => gNode.Id == parentID).Children.Add(newNode);
                MIVOLIX_Hierarchy_List.Add(new MIVOLIX_Hierarchy(Convert.ToInt64(NewDirectory.Gid), NewDirectory.Gname, Convert.ToInt64(NewDirectory.GparentId)));

                nodesList.Add(newNode);

                // Rebuilds the combined list the same way RefreshContentOfDirectory does, then
                // filters it by parentID, which holds the displayed directory's Id.
                unionDirRepListsInDirectory.Clear();
                foreach (MIVOLIX_Hierarchy itemMIVOLIX_Hierarchy in MIVOLIX_Hierarchy_List)
                {
                    unionDirRepListsInDirectory.Add(new UnionDirRepLists("2" + itemMIVOLIX_Hierarchy.Gid.ToString(),2, itemMIVOLIX_Hierarchy.Gid, itemMIVOLIX_Hierarchy.Gname, null, null, itemMIVOLIX_Hierarchy.GparentId));
                }
                // ToList takes a copy, so the loop reads a snapshot of ReportListInMemory.
                foreach (ReportsList itemReportsList in ReportListInMemory.ToList())
                {
                    unionDirRepListsInDirectory.Add(new UnionDirRepLists("1" + itemReportsList.Id.ToString(), 1, itemReportsList.Id, itemReportsList.ReportName, itemReportsList.Property, itemReportsList.Description, Convert.ToInt16(itemReportsList.IdGroupOfReports)));
                }

                MIVOLIX_contentOfDirectory.ItemsSource = unionDirRepListsInDirectory.FindAll(gNode => gNode.ParentID == parentID);
                MIVOLIX_contentOfDirectory.UpdateLayout();
           }
        }

        /// <summary>
        /// Only sets the Edit flag on the selected node. Saving the new name is left to whatever
        /// handles the edit. Find returns null if the selected Id is not in nodesList.
        /// </summary>
        private void ChangeName_Click(object sender, RoutedEventArgs e)
        {
            if (MIVOLIX_catalogHierarchy.SelectedValue != null)
            {
                Int64 selectedID = Convert.ToInt64(MIVOLIX_catalogHierarchy.SelectedValue);
                nodesList.Find(gNode => gNode.Id == selectedID).Edit = true;
            }
            else
                MessageBox.Show("Please select the node first!");
         }

        private void RefreshDirTree_Click(object sender, RoutedEventArgs e)
        {
            // Reloads the tree from the database. RefreshTree also rebuilds the folder pane, and
            // the extra layout pass updates it at once.
            RefreshTree();
            MIVOLIX_contentOfDirectory.UpdateLayout();
         }

    }
}
