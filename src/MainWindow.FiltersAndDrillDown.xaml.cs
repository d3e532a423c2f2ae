/*
 * Handles browsing of the report directory list, inline renaming in the tree, editing of the
 * connection string, drill-down into a selected result row, and column-header filtering of the
 * result table. A double-click on an entry whose selected value starts with "1" loads that report
 * from the entity context into the edit boxes and currentReport, then either runs it or shows its
 * parameters; any other leading digit opens that directory instead. Filtering works in phases:
 * opening a header combo box fills filtersItems from dv and _dt, closing it records the checked
 * values in tempFiltersList, and the apply button intersects all recorded filters over _dt and
 * hands the result to Refresh. Drill-down builds a DataView row filter from the selected row's
 * attribute columns over a copy of _dt.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Entity;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Configuration;
using System.IO;

namespace Reports
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window, INotifyPropertyChanged
    {
        /// <summary>
        /// The selected value is a code whose first character is the entry kind and whose remaining
        /// characters are the id, so "142" opens report 42 while "07" opens directory 7.
        /// </summary>
        private void MIVOLIX_contentOfDirectory_MauseDoubleClick(object sender, RoutedEventArgs e)
        {

            if (MIVOLIX_contentOfDirectory.SelectedValue != null)
                if (Convert.ToInt64(MIVOLIX_contentOfDirectory.SelectedValue.ToString().Substring(0, 1)) == 1)
                {

                    // The wait cursor is reset at the end of this branch, outside the try, so it
                    // is cleared even when loading fails and the error is shown.
                    Mouse.OverrideCursor = Cursors.Wait;
                    // A report rather than a directory is selected, so the editing buttons are
                    // turned off and only opening the report stays available.
                    NewParameter.IsEnabled = false;
                    EditSelected.IsEnabled = false;
                    DeleteSelected.IsEnabled = false;
                    OpenReport1.IsEnabled = true;

                    if (MIVOLIX_contentOfDirectory.SelectedValue != null)
                    {
                        try
                        {
                            var context = new ReportQueryEntities2();
                            // Drops the kind character and parses the rest, for example "142"
                            // gives 42; Find returns the tracked entity with that key.
                            var reportId = Convert.ToInt64(MIVOLIX_contentOfDirectory.SelectedValue.ToString().Substring(1, MIVOLIX_contentOfDirectory.SelectedValue.ToString().Length - 1));
                            var original = context.ReportsLists.Find(reportId);

                            ReportIDTxtBox.Text = original.Id.ToString();
                            ReportNameTxtBox.Text = original.ReportName;
                            ReportDescriptionTxtBox.Text = original.Description;
                            Console.WriteLine(original.Id.ToString());
                            ReportQueryTxtBox.Text = original.DataSet;
                            ReportServerTxtBox.Text = original.Server;
                            ReportDatabaseTxtBox.Text = original.Database;
                            ReportUserTxtBox.Text = original.User;
                            ReportPassswordTxtBox.Password = original.Password;
                            // The flag is nullable in the entity, and a null value leaves the
                            // checkbox unchecked, the same as false.
                            if (original.IntegratedWindowsAuthentication ?? false)
                            {
                                IntegratedWindowsAuthentication.IsChecked = true;
                            }
                            else
                            {
                                IntegratedWindowsAuthentication.IsChecked = false;
                            }


                            // currentReport keeps the loaded values; the parameter queries below
                            // select by currentReport.Id, so it must be set before them.
                            currentReport.Id = original.Id;
                            currentReport.ReportName = original.ReportName;
                            currentReport.Description = original.Description;
                            currentReport.DataSet = original.DataSet;
                            currentReport.Server = original.Server;
                            currentReport.Database = original.Database;
                            currentReport.User = original.User;
                            currentReport.Password = original.Password;


                            // For chart reports the first AttribAssigns row with IdAttribution 2
                            // decides the tab: "Pie chart" shows the pie tab, no row at all shows
                            // Chart1, and a row with any other chart type makes neither tab
                            // visible here.
                            if (original.Property == "Chart")
                            {
                                ChartProperties.Visibility = System.Windows.Visibility.Visible;
                                if (context.AttribAssigns.Where(c => c.IdReport == original.Id && c.IdAttribution == 2).Count() != 0)
                                {
                                    if (context.AttribAssigns.Where(c => c.IdReport == original.Id && c.IdAttribution == 2).First().TypeOfChart == "Pie chart")
                                    {
                                        PieChart.Visibility = System.Windows.Visibility.Visible;
                                        PieChart.IsSelected = true;
                                    }
                                }
                                else
                                {
                                    Chart1.Visibility = System.Windows.Visibility.Visible;
                                    Chart1.IsSelected = true;
                                }

                                ChartProperties.IsSelected = true;
                            }
                            else
                            {
                                ReportDisplay.IsSelected = true;
                            }


                            // Emptied first so parameters of the report opened before do not stay
                            // in the list.
                            ParametersListList.Clear();
                            // A report with no parameters is opened at once; otherwise the
                            // parameter tab is selected and filled instead.
                            if (context.Parameters.Where(s => s.IDReport == currentReport.Id).ToList().Count() == 0)
                            {
                                OpenReport();
                            }
                            else
                            {


                                ListofParameters.IsSelected = true;

                                foreach (var paramItem in context.Parameters.Where(s => s.IDReport == currentReport.Id).ToList())
                                {
                                    Console.WriteLine(paramItem.ParameterName.ToString());
                                    // Each entity is copied into a new Parameter, so the list
                                    // holds objects created here rather than the ones the context
                                    // returned.
                                    Parameter prepis = new Parameter();
                                    prepis.idParameter = paramItem.idParameter;
                                    prepis.IDReport = paramItem.IDReport;
                                    prepis.ParameterType = paramItem.ParameterType;
                                    prepis.BeforeOperator = paramItem.BeforeOperator;
                                    prepis.ParameterColumn = paramItem.ParameterColumn;
                                    prepis.InMidOperator = paramItem.InMidOperator;
                                    prepis.ParameterName = paramItem.ParameterName;
                                    prepis.ParameterValue = paramItem.ParameterValue;
                                    prepis.AfterOperator = paramItem.AfterOperator;
                                    ParametersListList.Add(prepis);
                                }
                                // Setting null first makes the control drop its items and read the
                                // list again, even though the same list instance is assigned back.
                                ParametersList.ItemsSource = null;
                                ParametersList.ItemsSource = ParametersListList;
                            }
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show(ex.Message);
                        }


                    }

                    Mouse.OverrideCursor = null;
                }
                else
                {
                    // Directory branch: the list is replaced by the chosen directory's children,
                    // and the hierarchy entry of that directory supplies the ids and the caption.
                    IsInEditMode = false;

                    long parentID = Convert.ToInt64(MIVOLIX_contentOfDirectory.SelectedValue.ToString().Substring(1, MIVOLIX_contentOfDirectory.SelectedValue.ToString().Length - 1));

                    // unionDirRepListsInDirectory holds both directories and reports, so the new
                    // list shows every entry whose ParentID is the opened id.
                    MIVOLIX_contentOfDirectory.ItemsSource = (unionDirRepListsInDirectory.FindAll(gNode => gNode.ParentID == parentID));
                    // currentSelectedDirectoryID gets the parent of the opened directory and
                    // currentDispayedDirectoryID the directory itself; both are narrowed to Int16,
                    // which throws OverflowException for ids beyond its range, and First throws if
                    // no hierarchy entry has that Gid.
                    currentSelectedDirectoryID = Convert.ToInt16(((MIVOLIX_Hierarchy_List.First(gNode => gNode.Gid == (parentID)))).GparentId);
                    currentDispayedDirectoryID = Convert.ToInt16(((MIVOLIX_Hierarchy_List.First(gNode => gNode.Gid == (parentID)))).Gid);
                    currentDispayedDirectoryName = (MIVOLIX_Hierarchy_List.First(gNode => gNode.Gid == (parentID))).Gname;
                    ContentOfDirectory.Content = "Content Of Directory: " + currentDispayedDirectoryName;
                    MIVOLIX_contentOfDirectory.UpdateLayout();

                }

        }
        /// <summary>
        /// F2 on the tree starts renaming through the same handler as the rename command.
        /// </summary>
        private void treeView_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.F2)
            {
                IsInEditMode = true;
                ChangeName_Click(sender, e);
            }
        }

        /// <summary>
        /// A click on the header text renames only when its item is already selected, so the first
        /// click still just selects; marking the event handled keeps the click from travelling
        /// further.
        /// </summary>
        private void textBlockHeaderSelected_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {

            if (FindTreeItem(e.OriginalSource as DependencyObject).IsSelected==true)
            {
                IsInEditMode = true;
                ChangeName_Click(sender, e);
                e.Handled = true;
            }
           
            
        }

        /// <summary>
        /// Climbs the visual tree from the clicked element until a TreeViewItem is reached,
        /// returning null when no ancestor is one.
        /// </summary>
        static TreeViewItem FindTreeItem(DependencyObject source)
        {
            while (source != null && !(source is TreeViewItem))
                source = VisualTreeHelper.GetParent(source);
            return source as TreeViewItem;
        }

        /// <summary>
        /// The setting at index 1 of the loaded connection strings is changed both in memory and in
        /// the opened configuration file, so the new text applies now and after restart.
        /// </summary>
        private void ChangeConnectionString_Click(object sender, RoutedEventArgs e)
        {
            Configuration conf = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            ConnectionStringsSection conSec = conf.ConnectionStrings;
            ConnectionStringSettings connectionSetting =
                       ConfigurationManager.ConnectionStrings[1];

            // Loaded configuration elements are read-only. Clearing the private "_readOnly" flag
            // lets the ConnectionString setter run without throwing, so new contexts use the new
            // text at once.
            FieldInfo fi = typeof(ConfigurationElement).GetField(
          "_readOnly", BindingFlags.Instance | BindingFlags.NonPublic);
            fi.SetValue(connectionSetting, false);
            connectionSetting.ConnectionString = ConnectionString.Text;
            // The copy in the opened file is found by the same name; only this one is written by
            // Save, and Modified mode writes just the changed settings.
            conSec.ConnectionStrings[connectionSetting.Name].ConnectionString = ConnectionString.Text;

            conf.Save(ConfigurationSaveMode.Modified);
        }

        /// <summary>
        /// Only a selected value whose first character is "0" leads to a drill-down; a leading "|"
        /// is ruled out before the numeric conversion, which could not parse it.
        /// </summary>
        private void Drill_down_Click(object sender, RoutedEventArgs e)
        {
            if (dglista.SelectedValue != null)
                if (!dglista.SelectedValue.ToString().Substring(0, 1).Equals("|"))
                    if (Convert.ToInt16(dglista.SelectedValue.ToString().Substring(0, 1)) == 0)
                    {


                        DrillDown.Visibility = System.Windows.Visibility.Visible;
                        DrillDown.IsSelected = true;
                        // The drill-down tab is shown and selected before its grid is filled.
                        DrillDown.TabIndex = 3;

                        // The row container is needed because cell text is read from the displayed
                        // TextBlocks, not from the bound data.
                        DataGridRow row = (DataGridRow)dglista.ItemContainerGenerator.ContainerFromIndex(dglista.SelectedIndex);

                        string filter = "1=1";
                        // Columns 1 to N, where N is the number of attributes, are taken as the
                        // row's key columns. Each adds an equality test, for example "1=1 and
                        // [Region]= 'North'". "1=1" lets every term begin with " and ".
                        for (int i = 1; i <= Attributes.Items.Cast<String>().ToArray().Count(); i++)
                        {

                            // Header names come from the selected cells and values from the same
                            // column index; single quotes are doubled so the literal stays valid,
                            // for example O'Brien becomes 'O''Brien'.
                            filter += " and [" + dglista.SelectedCells[i].Column.Header.ToString() + "]= '" + (((dglista.Columns[i].GetCellContent(row) as TextBlock).Text)).Replace("'", "''") + "'";
                        }

                        // Filtering the view of a copy leaves the DefaultView of _dt, which other
                        // code reads, unfiltered.
                        DataTable t = _dt.Copy();
                        DataView dvRowsRemoved = t.DefaultView;
                        dvRowsRemoved.RowFilter = filter;

                        DrillDownSubReport.ItemsSource = dvRowsRemoved;


                    }
        }

        private void CloseDrillDownTab_Click(object sender, RoutedEventArgs e)
        {
            DrillDown.Visibility = System.Windows.Visibility.Collapsed;
            DrillDown.IsSelected = false;
            ReportDisplay.IsSelected = true;
        }

        /// <summary>
        /// Applies every recorded column filter at once; the button is greyed to show no filter
        /// change is waiting, and opening a header combo box turns it orange again.
        /// </summary>
        private void useFillterSettings_Click(object sender, RoutedEventArgs e)
        {
            useFilltersSettings.Background = System.Windows.Media.Brushes.LightGray;
            useFilltersSettings.Foreground = System.Windows.Media.Brushes.Gray;

            try
            {
                // Clone copies only the schema, so the table starts empty and receives just the
                // matching rows.
                var clonedTable = _dt.Clone();

                var query = _dt.AsEnumerable();

                // Each filter narrows the previous query, so two filters on one column intersect:
                // Region {North, South} then Region {North} keeps only North; columns absent from
                // _dt are skipped.
                foreach (var filterItem in tempFiltersList)
                {
                    if (_dt.Columns.Contains(filterItem.attributName))
                    {
                        // Cell values are compared as strings, so a numeric 5 matches the item
                        // "5"; the lambda holds this filterItem and its list, so clearing
                        // tempFiltersList below does not empty the query.
                        query = query.Where(r => filterItem.attributeValueList.Contains(r[filterItem.attributName].ToString()));

                    }

                }
                tempFiltersList.Clear();
                filtersItems.Clear();


                // The query runs only here, after the lists were cleared, using the captured
                // filters.
                foreach (var item in query)
                {
                    clonedTable.ImportRow(item);
                }

                // With no matching row the grid is left as it was and a message is shown.
                if (clonedTable.Rows.Count > 0)
                    Refresh(clonedTable);
                else
                    MessageBox.Show("Sequence contains no elements");
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }



        }






        /// <summary>
        /// Builds the checkable values of one column: "~All" first and checked, values from dv rows
        /// whose Format starts with "0" checked, then values found only in _dt unchecked.
        /// </summary>
        private void ComboBox_OnDropDownOpened(object sender, EventArgs e)
        {
            this.filtersItems.Clear();
            ComboBox combobox = sender as ComboBox;

            // The combo box lives in a column header template, and the header content is the
            // column name used to index the rows.
            var srcColumn = combobox.TemplatedParent as DataGridColumnHeader;



            CheckedListItem item = new CheckedListItem();
            item.Name = "~All";
            item.IsChecked = true;
            filtersItems.Add(item);


            try
            {
                foreach (DataRow itemdv in dv.Table.Rows)
                {
                    if (itemdv["Format"].ToString().Substring(0, 1) == "0") //pri sumarnych udajoch nezoskupuje zoznam filtrov
                    {

                        // A value is added only if it differs from the last item and is not
                        // already present, so each value appears once.
                        if (itemdv[srcColumn.Content.ToString()].ToString() != filtersItems.Last().Name.ToString() && filtersItems.Any(i => i.Name == itemdv[srcColumn.Content.ToString()].ToString()) == false)
                        {

                            filtersItems.Add(new CheckedListItem { Name = itemdv[srcColumn.Content.ToString()].ToString(), IsChecked = true });

                        }
                    }
                }



                foreach (DataRow itemdv in _dt.Rows)
                {
                    // dv may carry columns that _dt lacks, so the column is checked before reading
                    // from _dt.
                    if (_dt.Columns.Contains(srcColumn.Content.ToString()))
                        if (itemdv[srcColumn.Content.ToString()].ToString() != filtersItems.Last().Name.ToString() && filtersItems.Any(i => i.Name.ToString() == itemdv[srcColumn.Content.ToString()].ToString()) == false)
                        {

                            filtersItems.Add(new CheckedListItem { Name = itemdv[srcColumn.Content.ToString()].ToString(), IsChecked = false });


                        }


                }
                // ToList takes a snapshot at once, so the combo box keeps its items after
                // filtersItems is cleared when it closes.
                combobox.ItemsSource = filtersItems.ToList().Distinct().OrderBy(o => o.Name); //uloz filtre do Comboboxu
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }

            // Orange marks that filter settings are waiting to be applied.
            useFilltersSettings.Background = System.Windows.Media.Brushes.Orange;
            useFilltersSettings.Foreground = System.Windows.Media.Brushes.Black;



        }

        /// <summary>
        /// Records the checked values of this column as one filter; the header border turns orange
        /// to mark the column as filtered.
        /// </summary>
        private void ComboBox_OnDropDownClosed(object sender, EventArgs e)
        {
            ComboBox combobox = sender as ComboBox;
            var srcColumn = combobox.TemplatedParent as DataGridColumnHeader;

            Border brd = combobox.Parent as Border;
            brd.BorderBrush = Brushes.Orange;

            List<string> upravenyList = new List<string>();
            try
            {


                // A checked "~All" item is added by name like any other value.
                foreach (CheckedListItem item in combobox.Items.OfType<CheckedListItem>())
                {
                    if (item.IsChecked == true)
                    {
                        upravenyList.Add(item.Name.ToString());

                    }
                }
                // A new entry is added on each close, even for a column already filtered, and all
                // entries apply together.
                tempFiltersList.Add(new tempFilters { attributName = srcColumn.Content.ToString(), attributeValueList = upravenyList });


                filtersItems.Clear();


            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Checking "~All" checks every item in filtersItems; other checkboxes change only
        /// themselves.
        /// </summary>
        private void FiltrChecked_event(object sender, RoutedEventArgs e)
        {
            CheckBox chk = sender as CheckBox;



            try
            {
                if (chk.Content != null)
                {
                    if (chk.Content.ToString() == "~All")
                    {
                        foreach (CheckedListItem item in this.filtersItems)
                        {
                            item.IsChecked = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Unchecking "~All" clears every item, so a single value can then be picked.
        /// </summary>
        private void FiltrUnchecked_event(object sender, RoutedEventArgs e)
        {
            CheckBox chk = sender as CheckBox;
            try
            {
                if (chk.Content != null)
                {
                    if (chk.Content.ToString() == "~All")
                    {
                        foreach (CheckedListItem item in this.filtersItems)
                        {
                            item.IsChecked = false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }



        private void Values_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }

        /// <summary>
        /// Columns that are neither attributes nor Format get NumericConverter with the format text
        /// as parameter, or "{0}" when the box is empty; attribute columns are rebound with
        /// StringFormat "N2", which changes only numeric values.
        /// </summary>
        private void dglista_AutoGeneratingColumn(object sender, DataGridAutoGeneratingColumnEventArgs e)
        {
            var datagridColumn = e.Column as DataGridTextColumn;
            if (datagridColumn != null)
            {
                if (!Attributes.Items.Contains(datagridColumn.Header.ToString()) && datagridColumn.Header.ToString() != "Format")
                {
                    NumericConverter numericConverter = new NumericConverter();
                    ((System.Windows.Data.Binding)datagridColumn.Binding).Converter = numericConverter;

                    if (texBoxFormatString.Text != "")
                        ((System.Windows.Data.Binding)datagridColumn.Binding).ConverterParameter = texBoxFormatString.Text;
                    else
                        ((System.Windows.Data.Binding)datagridColumn.Binding).ConverterParameter = "{0}";

                }
                else 
                    datagridColumn.Binding = new System.Windows.Data.Binding(e.PropertyName) { StringFormat = "N2" };
            }


            Console.WriteLine(e.PropertyName + "  " + e.PropertyType + "string format yes" + e.Column.Header.ToString());

            // The Format column is hidden but stays in the table, where the filter list reads its
            // first character.
            if (e.Column.Header.ToString() == "Format")
            {
                e.Column.Visibility = System.Windows.Visibility.Collapsed;

            }
        }

    }


}
