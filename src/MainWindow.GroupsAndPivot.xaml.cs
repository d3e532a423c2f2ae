/*
 * Handles the window's editing of saved reports, report groups and parameters, and the moving of
 * column names between list boxes that feed report extraction and pivots. Report and group saves
 * read values from form controls, write them through a ReportQueryEntities2 context, and then
 * rebind grids from fresh queries. SaveChange_Click also rebuilds the combined directory listing
 * of groups and reports. The inputOrReport, inputOrGroup and inputOrParam flags are set by the New
 * and Edit handlers and decide whether the matching save inserts a row or updates the selected
 * one, so New or Edit must be clicked before saving. Column names placed in Attributes, Values and
 * Wymiary drive Refresh, while SubtotalsAttribut follows Attributes and selects which subtotal
 * rows are filtered out.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Data.Entity;
using System.Data.SqlClient;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;

using System.Xml.Linq;
using System.Windows.Controls.Primitives;


namespace Reports
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window, INotifyPropertyChanged
    {
      
        /// <summary>
        /// Saves the report form: when inputOrReport is true it inserts a new ReportsList,
        /// otherwise it updates the report selected in the directory view. It then rebuilds the
        /// directory listing and returns to the directory tab. Exceptions in the database part are
        /// shown in a message box, and the listing refresh after them still runs.
        /// </summary>
        private void SaveChange_Click(object sender, RoutedEventArgs e)
        {
            if (inputOrReport == true)
            {
                ReportsList Raport = new ReportsList();

                Raport.ReportName = ReportNameTxtBox.Text;
                Raport.Description = ReportDescriptionTxtBox.Text;
                Raport.DataSet = ReportQueryTxtBox.Text;
                Raport.Server = ReportServerTxtBox.Text;
                Raport.Database = ReportDatabaseTxtBox.Text;
                Raport.User = ReportUserTxtBox.Text;
                Raport.Password = ReportPassswordTxtBox.Password;
                // Only the literal "Chart" marks a chart report; an unchecked box stores an empty
                // string.
                Raport.Property = ShowAsChart.IsChecked == true ? "Chart" : "";
                // IsChecked is a nullable bool, so comparing with true turns the indeterminate
                // state into false.
                Raport.IntegratedWindowsAuthentication = IntegratedWindowsAuthentication.IsChecked == true;

                try
                {
                    using (var bazaReport = new ReportQueryEntities2())
                    {
                        // The group combo text is expected to begin with the group id and a dot,
                        // so "12.Sales" gives 12. With no dot, IndexOf returns -1 and Substring
                        // throws. A number outside the Int16 range overflows. Either case lands in
                        // the catch, and nothing is saved.
                        int GroupOfReportID = Convert.ToInt16(GroupOfReportsCombTextBox.Text.Substring(0, GroupOfReportsCombTextBox.Text.IndexOf(".")));
                        // When no group has this id, the new report keeps the default
                        // IdGroupOfReports and GroupOfReports values; the update branch instead
                        // clears the id.
                        if (bazaReport.MIVOLIX_Hierarchy_List.Where(s => s.Gid == GroupOfReportID).Count() > 0)
                        {
                            Raport.IdGroupOfReports = bazaReport.MIVOLIX_Hierarchy_List.Where(s => s.Gid == GroupOfReportID).First().Gid;
                            Raport.GroupOfReports = bazaReport.MIVOLIX_Hierarchy_List.Where(s => s.Gid == GroupOfReportID).First().Gname;

                        }
                      
                        // SaveChanges runs before the list is reread, so the rebuilt view and
                        // ReportListInMemory both contain the new row.
                        bazaReport.ReportsLists.Add(Raport);
                        bazaReport.SaveChanges();

                        // The grid groups by the GroupOfReports text, so all reports whose group
                        // name is null fall into one group.
                        var reportsView = new ListCollectionView(bazaReport.ReportsLists.ToList());
                        reportsView.GroupDescriptions.Add(new PropertyGroupDescription("GroupOfReports"));
                        ReportList.ItemsSource = reportsView;

                        // ReportListInMemory is a second materialized copy that the directory
                        // listing below is built from.
                        ReportListInMemory = bazaReport.ReportsLists.ToList();
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Exception:" + ex.Message);
                }
                    
            }
            else
            {
                if (MIVOLIX_contentOfDirectory.SelectedValue != null)
                {
                    // The selected value is expected to be a prefixed key like those built below
                    // ("1" followed by a report id), so dropping the first character leaves the
                    // id: "1457" becomes 457.
                    long selectedItem = Convert.ToInt64(MIVOLIX_contentOfDirectory.SelectedValue.ToString().Substring(1, MIVOLIX_contentOfDirectory.SelectedValue.ToString().Length - 1));

                    ReportQueryEntities2 bazaReport = new ReportQueryEntities2();
                    ReportsList report = bazaReport.ReportsLists.Find(selectedItem);
                    int _IDReport = report?.Id ?? 0;

                    // If the key matches no report, nothing is saved and no message appears, but
                    // the directory listing is still rebuilt below.
                    if (report != null)
                    {
                        try
                        {
                            report.ReportName = ReportNameTxtBox.Text;
                            report.Description = ReportDescriptionTxtBox.Text;
                            report.DataSet = ReportQueryTxtBox.Text;
                            report.Server = ReportServerTxtBox.Text;
                            report.Database = ReportDatabaseTxtBox.Text;
                            report.User = ReportUserTxtBox.Text;
                            report.Password = ReportPassswordTxtBox.Password;
                            report.Property = ShowAsChart.IsChecked == true ? "Chart" : "";
                            report.IntegratedWindowsAuthentication = IntegratedWindowsAuthentication.IsChecked == true;
                            // Same "id." format as the insert path; a parse failure jumps to the
                            // catch before SaveChanges, so none of the field changes above reach
                            // the database.
                            int GroupOfReportID = Convert.ToInt16(GroupOfReportsCombTextBox.Text.Substring(0, GroupOfReportsCombTextBox.Text.IndexOf(".")));
                            if (bazaReport.MIVOLIX_Hierarchy_List.Where(s => s.Gid == GroupOfReportID).Count() > 0)
                            {
                                report.IdGroupOfReports = bazaReport.MIVOLIX_Hierarchy_List.Where(s => s.Gid == GroupOfReportID).First().Gid;
                                report.GroupOfReports = bazaReport.MIVOLIX_Hierarchy_List.Where(s => s.Gid == GroupOfReportID).First().Gname;
                            }
                            else
                            {
                                // Only the id is cleared; GroupOfReports keeps its previous name,
                                // which the grouped view still uses.
                                report.IdGroupOfReports = null;
                            }
                            bazaReport.SaveChanges();

                            var reportsView = new ListCollectionView(bazaReport.ReportsLists.ToList());
                            reportsView.GroupDescriptions.Add(new PropertyGroupDescription("GroupOfReports"));
                            ReportList.ItemsSource = reportsView;

                            ReportListInMemory = bazaReport.ReportsLists.ToList();
                           

                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show("Exception" + ex.Message);
                        }
                    }

                }
            }

            // Rebuilds the flat list that the directory view filters. Groups are keyed "2" plus
            // Gid and reports "1" plus Id, so a group and a report sharing an id still get
            // distinct keys: group 5 becomes "25" and report 5 becomes "15".
            unionDirRepListsInDirectory.Clear();
            foreach (var gNode in MIVOLIX_Hierarchy_List)
            {
                // This uses the MIVOLIX_Hierarchy_List member of the window, not a fresh query, so
                // groups reflect whatever that member last held.
                unionDirRepListsInDirectory.Add(new UnionDirRepLists("2" + gNode.Gid.ToString(), 2, gNode.Gid, gNode.Gname, null, null, gNode.GparentId));
            }
                foreach (var id in ReportListInMemory.ToList())
                {
                // A report with a null IdGroupOfReports goes through Convert.ToInt16 as a null
                // object and becomes 0, so it is listed under parent id 0.
                unionDirRepListsInDirectory.Add(new UnionDirRepLists("1" + id.Id.ToString(), 1, id.Id, id.ReportName, id.Property, id.Description, Convert.ToInt16(id.IdGroupOfReports)));

                }

            // Only entries whose ParentID equals currentDispayedDirectoryID are shown, so the view
            // stays in the directory the user was browsing.
            MIVOLIX_contentOfDirectory.ItemsSource =  unionDirRepListsInDirectory.FindAll(gNode => gNode.ParentID == currentDispayedDirectoryID);
            MIVOLIX_contentOfDirectory.UpdateLayout();


            // These steps run after a failed save as well, so the editing tabs close either way.
            ListofParameters.Visibility = Visibility.Hidden;
            ReportProperties.Visibility = Visibility.Hidden;
            ParameterProperties.Visibility = Visibility.Hidden;
            GroupingOfReports.Visibility = Visibility.Hidden;
            ListofDirectories.IsSelected = true;
        
        }

        /// <summary>
        /// Clears the group form and sets inputOrGroup, so the next SaveChangeOfGroup_Click inserts
        /// a new group instead of updating one. The yellow backgrounds mark the fields that will be
        /// saved.
        /// </summary>
        private void NewGroup_Click(object sender, RoutedEventArgs e)
        {
            IdGroupOfReports.Text = "";
            GroupOfReportsName.Text = "";
            GroupOfReportsProperty.Text = "";
            GroupOfReportsDescription.Text = "";
            GroupOfReportsName.Focus();
            GroupOfReportsName.Background = Brushes.LightYellow;
            GroupOfReportsProperty.Background = Brushes.LightYellow;
            GroupOfReportsDescription.Background = Brushes.LightYellow;
            inputOrGroup = true;
        }

        /// <summary>
        /// Loads the selected group into the form and clears inputOrGroup, so the save updates that
        /// group. GroupOfReportsDescription receives GparentId, not a description, and the save
        /// parses it back as the parent id. The backgrounds and the flag change even when nothing
        /// is selected.
        /// </summary>
        private void EditGroup_Click(object sender, RoutedEventArgs e)
        {

            if (GroupsOfReportsList.SelectedValue != null)
            {
                ReportQueryEntities2 bazaGrupaRaportow = new ReportQueryEntities2();
                long selectedItem = Convert.ToInt64(GroupsOfReportsList.SelectedValue.ToString());
                MIVOLIX_Hierarchy_List selectedGroup = bazaGrupaRaportow.MIVOLIX_Hierarchy_List.Find(selectedItem);
                IdGroupOfReports.Text = selectedGroup.Gid.ToString();
                GroupOfReportsName.Text = selectedGroup.Gname;
                GroupOfReportsProperty.Text = selectedGroup.PropertyString;
                GroupOfReportsDescription.Text = selectedGroup.GparentId.ToString();
            }
            GroupOfReportsName.Background = Brushes.LightYellow;
            GroupOfReportsProperty.Background = Brushes.LightYellow;
            GroupOfReportsDescription.Background = Brushes.LightYellow;
            inputOrGroup = false;

        }
        /// <summary>
        /// Removes the selected group and rebinds the group grid from the same context. This
        /// handler does not change reports that reference the group, and it does not rebuild the
        /// directory listing.
        /// </summary>
        private void DeleteGroup_Click(object sender, RoutedEventArgs e)
        {
            if (GroupsOfReportsList.SelectedValue != null)
            {
                ReportQueryEntities2 bazaGrupaRaportow = new ReportQueryEntities2();
                long selectedItem = Convert.ToInt64(GroupsOfReportsList.SelectedValue.ToString());
                MIVOLIX_Hierarchy_List selectedGroup = bazaGrupaRaportow.MIVOLIX_Hierarchy_List.Find(selectedItem);
                bazaGrupaRaportow.MIVOLIX_Hierarchy_List.Remove(selectedGroup);
                bazaGrupaRaportow.SaveChanges();

                // Setting ItemsSource to null first makes the grid drop its old rows before the
                // new list is bound.
                GroupsOfReportsList.ItemsSource = null;
                GroupsOfReportsList.ItemsSource = bazaGrupaRaportow.MIVOLIX_Hierarchy_List.ToList();

            }
        }
        /// <summary>
        /// Inserts or updates a group depending on inputOrGroup. The parent id comes from
        /// GroupOfReportsDescription through Int32.Parse, so an empty or non-numeric value throws
        /// FormatException. The catch below reports it, and nothing is saved.
        /// </summary>
        private void SaveChangeOfGroup_Click(object sender, RoutedEventArgs e)
        {

            try
            {
                if (inputOrGroup == true)
                {
                    MIVOLIX_Hierarchy_List Group = new MIVOLIX_Hierarchy_List();
                    Group.Gname = GroupOfReportsName.Text;
                    Group.GparentId = Int32.Parse(GroupOfReportsDescription.Text);
                    Group.PropertyString = GroupOfReportsProperty.Text;
                    using (var bazaGrupaRaportow = new ReportQueryEntities2())
                    {
                        bazaGrupaRaportow.MIVOLIX_Hierarchy_List.Add(Group);
                        bazaGrupaRaportow.SaveChanges();
                        GroupsOfReportsList.ItemsSource = null;
                        GroupsOfReportsList.ItemsSource = bazaGrupaRaportow.MIVOLIX_Hierarchy_List.ToList();
                    }


                }
                else
                {
                    if (GroupsOfReportsList.SelectedValue != null)
                    {
                        ReportQueryEntities2 bazaGrupaRaportow = new ReportQueryEntities2();

                        // The update targets the row currently selected in the grid, not the id
                        // shown in IdGroupOfReports, so changing the selection between Edit and
                        // Save updates the newly selected group.
                        long selectedItem = Convert.ToInt64(GroupsOfReportsList.SelectedValue.ToString());
                        MIVOLIX_Hierarchy_List selectedGroup = bazaGrupaRaportow.MIVOLIX_Hierarchy_List.Find(selectedItem);
                        int _GroupId = selectedGroup.Gid;
                        Console.WriteLine("to tu" + _GroupId.ToString());

                        if (selectedGroup != null)
                        {
                            selectedGroup.Gname = GroupOfReportsName.Text;
                            selectedGroup.PropertyString = GroupOfReportsProperty.Text;
                            selectedGroup.GparentId = Int32.Parse(GroupOfReportsDescription.Text);
                            bazaGrupaRaportow.SaveChanges();

                            GroupsOfReportsList.ItemsSource = null;
                            GroupsOfReportsList.ItemsSource = bazaGrupaRaportow.MIVOLIX_Hierarchy_List.ToList();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Exception:" + ex.Message);
            }
        }

        /// <summary>
        /// Copies the selected row into the form by reading the displayed TextBlock of each cell by
        /// position: cell 0 is the id, 1 the name, 2 the parent id, which goes into the description
        /// box, and 4 the property. This depends on the grid's column order and on at least five
        /// selected cells. The backgrounds return to transparent, undoing the yellow set by New or
        /// Edit, while inputOrGroup keeps its last value.
        /// </summary>
        private void GroupOfReports_SelectionChanged(object sender, RoutedEventArgs e)
        {

            if (GroupsOfReportsList.SelectedItem != null)
            {
                var cell = GroupsOfReportsList.SelectedItem;
                IdGroupOfReports.Text = ((GroupsOfReportsList.SelectedCells[0].Column.GetCellContent(cell)) as TextBlock).Text;
                GroupOfReportsName.Text = ((GroupsOfReportsList.SelectedCells[1].Column.GetCellContent(cell)) as TextBlock).Text;
                GroupOfReportsProperty.Text = ((GroupsOfReportsList.SelectedCells[4].Column.GetCellContent(cell)) as TextBlock).Text;

                GroupOfReportsDescription.Text = ((GroupsOfReportsList.SelectedCells[2].Column.GetCellContent(cell)) as TextBlock).Text;

            }
            GroupOfReportsName.Background = Brushes.Transparent;
            GroupOfReportsProperty.Background = Brushes.Transparent;
            GroupOfReportsDescription.Background = Brushes.Transparent;
        }

        /// <summary>
        /// Walks from the clicked menu item to its ContextMenu and then to the DataGrid the menu
        /// was opened on. Each cast throws InvalidCastException if the element is of another type.
        /// </summary>
        private void Context_Menu(object sender, EventArgs e)
        {
            MenuItem itemMenu = (MenuItem)sender;
            ContextMenu contextMenu = (ContextMenu)itemMenu.Parent;
            DataGrid grid = (DataGrid)contextMenu.PlacementTarget;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Moves every selected entry of availableCol into Attributes one at a time. Removing an
        /// item also drops it from the selection, so SelectedItem moves to the next selected entry
        /// until none remain. Each moved column also gets a checked CheckedListItem appended to
        /// SubtotalsAttribut, in the same order as it is added to Attributes.
        /// </summary>
        private void toAttributes_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                while (availableCol.SelectedItem != null)
                {
                    var p = availableCol.SelectedItem;
                    if (p != null)
                    {

                        Attributes.Items.Add(p);
                        availableCol.Items.RemoveAt(availableCol.Items.IndexOf(availableCol.SelectedItem));
                        
                            CheckedListItem subtotal = new CheckedListItem();
                        subtotal.Name = p.ToString();
                            subtotal.IsChecked = true;
                            SubtotalsAttribut.Add(subtotal);
                            // Resetting ItemsSource to null and back makes ListBoxml reread
                            // SubtotalsAttribut and pick up the entry just added.
                            ListBoxml.ItemsSource = null;
                            ListBoxml.ItemsSource = SubtotalsAttribut;
                        

                    }
                }
            }
            catch
            {
                MessageBox.Show("There is no selected item");
            }



        }
        /// <summary>
        /// Single-slot version for the second panel: it moves only the one SelectedItem and refuses
        /// while Attributes1 already holds an entry, so that box keeps at most one column. With no
        /// selection it does nothing.
        /// </summary>
        private void toAttributes_Click1(object sender, RoutedEventArgs e)
        {
            try
            {

                var p = availableCol1.SelectedItem;
                if (p != null)
                {
                    if (Attributes1.Items.Count == 0)
                    {
                        Attributes1.Items.Add(p);
                        availableCol1.Items.RemoveAt(availableCol1.Items.IndexOf(availableCol1.SelectedItem));
                    }
                    else
                    {
                        MessageBox.Show("Only one item can be included");
                    }


                }
            }
            catch
            {
                MessageBox.Show("There is no selected item");
            }



        }

        /// <summary>
        /// Reverse of toAttributes_Click, which also removes the subtotal entry whose Name equals
        /// the column text. If SubtotalsAttribut has no entry with that name, First throws, and the
        /// catch shows the message.
        /// </summary>
        private void fromAttributes_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                while (Attributes.SelectedItem != null)
                {


                    var myAttributesSelectedItem = Attributes.SelectedItem;
                    if (myAttributesSelectedItem != null)
                    {
                        availableCol.Items.Add(myAttributesSelectedItem);
                        Attributes.Items.RemoveAt(Attributes.Items.IndexOf(myAttributesSelectedItem));

                        SubtotalsAttribut.First(s => s.Name == myAttributesSelectedItem.ToString());
                        SubtotalsAttribut.Remove(SubtotalsAttribut.First(s => s.Name == myAttributesSelectedItem.ToString()));

                        ListBoxml.ItemsSource = null;
                        ListBoxml.ItemsSource = SubtotalsAttribut;
                    }
                }
            }
            catch
            {
                MessageBox.Show("There is no selected item");
            }

        }

        /// <summary>
        /// Returns the selected Attributes1 entry to availableCol1; with no selection nothing
        /// moves.
        /// </summary>
        private void fromAttributes_Click1(object sender, RoutedEventArgs e)
        {
            try
            {
                    var myAttributesSelectedItem = Attributes1.SelectedItem;
                    if (myAttributesSelectedItem != null)
                    {
                        availableCol1.Items.Add(myAttributesSelectedItem);
                        Attributes1.Items.RemoveAt(Attributes1.Items.IndexOf(myAttributesSelectedItem));
                    }
                
            }
            catch
            {
                MessageBox.Show("There is no selected item");
            }
        }
        /// <summary>
        /// Moves all selected columns into Values with the same loop as toAttributes_Click, but
        /// adds no subtotal entries.
        /// </summary>
        private void toValues_Click(object sender, RoutedEventArgs e)
        {
            try {
                while (availableCol.SelectedItem != null)
                {
                    Values.Items.Add(availableCol.SelectedItem);
                    availableCol.Items.RemoveAt(availableCol.Items.IndexOf(availableCol.SelectedItem));
                }
            }
            catch
            {
                MessageBox.Show("There is no selected item");
            }
        }

        /// <summary>
        /// Returns all selected Values entries to availableCol one at a time until the selection is
        /// empty.
        /// </summary>
        private void fromValues_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                while (Values.SelectedItem != null)
                {
                    availableCol.Items.Add(Values.SelectedItem);
                    Values.Items.RemoveAt(Values.Items.IndexOf(Values.SelectedItem));
                }
            }
            catch
            {
                MessageBox.Show("There is no selected item");
            }

        }

        /// <summary>
        /// Moves the selected column of availableCol1 into Values1. Unlike Attributes1 and
        /// Wymiary1, Values1 has no one-item limit.
        /// </summary>
        private void toValues_Click1(object sender, RoutedEventArgs e)
        {
            try
            {
                // With nothing selected, nothing is added and RemoveAt(-1) throws.
                if (availableCol1.SelectedItem != null) Values1.Items.Add(availableCol1.SelectedItem);
                availableCol1.Items.RemoveAt(availableCol1.Items.IndexOf(availableCol1.SelectedItem));
            }
            catch
            {
                MessageBox.Show("There is no selected item");
            }
        }

        /// <summary>
        /// With nothing selected, IndexOf gives -1 and RemoveAt throws, so the catch shows the
        /// message and nothing changes.
        /// </summary>
        private void fromValues_Click1(object sender, RoutedEventArgs e)
        {
            try
            {
                if (Values1.SelectedItem != null) availableCol1.Items.Add(Values1.SelectedItem);
                Values1.Items.RemoveAt(Values1.Items.IndexOf(Values1.SelectedItem));
            }
            catch
            {
                MessageBox.Show("There is no selected item");
            }

        }

        /// <summary>
        /// Moves all selected columns into Wymiary; Refresh builds a pivot only while Wymiary has
        /// entries.
        /// </summary>
        private void toDimentions_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                while (availableCol.SelectedItem != null)
                {
                    Wymiary.Items.Add(availableCol.SelectedItem);
                    availableCol.Items.RemoveAt(availableCol.Items.IndexOf(availableCol.SelectedItem));
                }
            }
            catch
            {
                MessageBox.Show("There is no selected item");
            }
        }

        /// <summary>
        /// Returns the selected Wymiary entries to availableCol; once Wymiary is empty, Refresh
        /// goes back to the plain Report path.
        /// </summary>
        private void fromDimentions_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                while(Wymiary.SelectedItem != null) { 
                availableCol.Items.Add(Wymiary.SelectedItem);
                Wymiary.Items.RemoveAt(Wymiary.Items.IndexOf(Wymiary.SelectedItem));
                }
            }
            catch
            {
                MessageBox.Show("There is no selected item");
            }

        }

        /// <summary>
        /// Allows at most one entry in Wymiary1. When it is empty and nothing is selected,
        /// RemoveAt(-1) throws and the message is shown.
        /// </summary>
        private void toDimentions_Click1(object sender, RoutedEventArgs e)
        {
            try
            {

                if (Wymiary1.Items.Count == 0)
                {
                    if (availableCol1.SelectedItem != null) Wymiary1.Items.Add(availableCol1.SelectedItem);
                    availableCol1.Items.RemoveAt(availableCol1.Items.IndexOf(availableCol1.SelectedItem));
                }
                else
                {
                    MessageBox.Show("Only one item can be included");
                }
            }
            catch
            {
                MessageBox.Show("There is no selected item");
            }
        }

        /// <summary>
        /// Same pattern as fromValues_Click1, applied to Wymiary1.
        /// </summary>
        private void fromDimentions_Click1(object sender, RoutedEventArgs e)
        {
            try
            {
                if (Wymiary1.SelectedItem != null) availableCol1.Items.Add(Wymiary1.SelectedItem);
                Wymiary1.Items.RemoveAt(Wymiary1.Items.IndexOf(Wymiary1.SelectedItem));
            }
            catch
            {
                MessageBox.Show("There is no selected item");
            }

        }

        /// <summary>
        /// Sets IsChecked on the first SubtotalsAttribut entry whose Name equals the CheckBox's
        /// Name, so each CheckBox must be named after its column. The IsInitialized check skips
        /// events raised while the XAML is still loading.
        /// </summary>
        private void Checked_event(Object sender, RoutedEventArgs e)
        {
            try
            {
                if (!this.IsInitialized)
                    return;
                var checkBox = (e.OriginalSource as CheckBox);

                if (checkBox != null)
                    foreach (var subtotal in SubtotalsAttribut)
                    {
                        if (subtotal.Name == checkBox.Name.ToString())
                        {
                            subtotal.IsChecked = true;
                            break;
                        }

                    }
                

            }
            catch
            {
                MessageBox.Show("Checked_event no work");
            }
        }

        /// <summary>
        /// Mirror of Checked_event: it clears IsChecked on the first entry with a matching name.
        /// The cleared entries are the ones Refresh filters out.
        /// </summary>
        private void Unchecked_event(Object sender, RoutedEventArgs e)
        {
            try
            {
                if (!this.IsInitialized) return;

                var checkBox = e.OriginalSource as CheckBox;
                foreach (var subtotal in SubtotalsAttribut)
                {
                    if (subtotal.Name == checkBox.Name.ToString())
                    {
                        subtotal.IsChecked = false;
                        break;
                    }
                }
                 

            }
            catch
            {
                MessageBox.Show("Unchecked_event no work");
            }
        }

        /// <summary>
        /// Builds the column list for Extract from Attributes plus Values. Union removes duplicates
        /// and keeps first-seen order, so {A,B} and {B,C} give {A,B,C]. The Values names are passed
        /// again on their own as the second argument. Items must be strings, or Cast throws
        /// InvalidCastException.
        /// </summary>
        private void DisplayExtract_Click(object sender, RoutedEventArgs e)
        {

            string[] names = Attributes.Items.Cast<string>().ToArray();
            string[] names2 = Values.Items.Cast<string>().ToArray();
            string[] MyUnionList = names.Union(names2).ToArray();

            Extract extract = new Extract(_dt);
            dglista.ItemsSource = extract.ExtractData(MyUnionList, names2).DefaultView;
            // UpdateLayout makes the grid generate its auto columns now, so Columns[0] exists to
            // hide.
            dglista.UpdateLayout();
            if (dglista.Columns.Count() > 0)
            {
                dglista.Columns[0].Visibility = Visibility.Hidden;
            }
        }
        private void Refresh_Click(object sender, RoutedEventArgs e)
        {
            Refresh(_dt);
        }

        /// <summary>
        /// Shows a placeholder table with one "Empty" column and a wait cursor, then rebuilds the
        /// grid from dt. With Wymiary entries it calls prePivot1.prePivotData with attributes,
        /// values and Wymiary; otherwise it calls Report.ReportData with the union of attributes
        /// and values. Both paths filter out rows whose Format value is the one-based position of
        /// an unchecked subtotal entry. Exceptions are shown in a message box, and the cursor is
        /// reset afterwards.
        /// </summary>
        private void Refresh(DataTable dt)
        {
            DataTable dtapom = new DataTable();
            dtapom.Columns.Add("Empty");
            dv = dtapom.DefaultView;
            dglista.ItemsSource = dv;
            expander.IsExpanded = false;
            LabelNameOfReport.Content = currentReport.ReportName;
            
            System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;

            string[] names = Attributes.Items.Cast<string>().ToArray();
            string[] names2 = Values.Items.Cast<string>().ToArray();
            string[] names3 = Wymiary.Items.Cast<string>().ToArray();

            try
            {
                if (names3.Count() > 0)
                {
                    prePivot1 preRaport = new prePivot1(dt);
                    dv = preRaport.prePivotData(names, names2, names3).DefaultView;
                    // The filter starts with a "|" sentinel, and each unchecked entry appends ","
                    // plus its one-based index. With entries 2 and 4 unchecked this gives "|,2,4",
                    // which Replace turns into "2,4", producing "Format not in(2,4)". With all
                    // entries checked the string stays "|", and "1=1" keeps every row.
                    string forFilter = "|";
                    foreach (var item in SubtotalsAttribut)
                    {
                        if (!item.IsChecked)
                        {
                            forFilter = forFilter + "," + (SubtotalsAttribut.IndexOf(item) + 1).ToString();
                        }
                    }
                    string oneFilter;
                    if (forFilter.Replace("|,", "") != "|")

                    {
                        oneFilter = "Format not in(" + forFilter.Replace("|,", "") + ")";
                    }
                    else
                        oneFilter = "1=1";
                    Console.WriteLine("forFilter-" + forFilter + "_ " + forFilter.Replace("|,", ""));
                    // The view's table needs a Format column; without one, setting RowFilter
                    // throws, and the catch below reports it.
                    dv.RowFilter = oneFilter;

                    dglista.ItemsSource = dv;
                    dglista.UpdateLayout();
                    if (dglista.Columns.Count() > 0)
                    {
                        dglista.Columns[0].Visibility = Visibility.Hidden;
                    }

                }
                else
                {

                    // The plain path uses the same deduplicated column list as
                    // DisplayExtract_Click, with Values passed again separately.
                    string[] MyUnionList = names.Union(names2).ToArray();

                    Report raport = new Report(dt);
                    dv = raport.ReportData(MyUnionList, names2).DefaultView;
                    string forFilter = "|";
                    foreach (var item in SubtotalsAttribut)
                    {
                        if (!item.IsChecked)
                        {
                            forFilter = forFilter + "," + (SubtotalsAttribut.IndexOf(item) + 1).ToString();
                        }
                    }
                    string oneFilter;
                    if (forFilter.Replace("|,", "") != "|")

                    {
                        oneFilter = "Format not in(" + forFilter.Replace("|,", "") + ")";
                    }
                    else
                        oneFilter = "1=1";
                    dv.RowFilter = oneFilter;
                    dglista.ItemsSource = dv;
                    dglista.UpdateLayout();
                    if (dglista.Columns.Count() > 0)
                    {
                        dglista.Columns[0].Visibility = Visibility.Hidden;
                    }
                    else
                    {
                        Console.WriteLine("idex co" + dglista.Items.Count.ToString() + "   " + dv.Count.ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Exception: " + ex.Message);
            }
             // This runs after the try/catch, so the cursor is restored whether or not the build
             // failed.
             System.Windows.Input.Mouse.OverrideCursor = null;


        }

        /// <summary>
        /// Panel.ZIndex, set through Canvas, draws the open expander above its siblings in the
        /// parent panel; collapsing sets it to -1 so it goes behind them.
        /// </summary>
        private void expander_Expanded(object sender, RoutedEventArgs e)
        {
            Canvas.SetZIndex((Expander)sender, 99);
        }

        private void expander_Collapsed(object sender, RoutedEventArgs e)
        {
            Canvas.SetZIndex((Expander)sender, -1);
        }
        private void About_Click(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Switches to the parameter tab, clears every field, and sets inputOrParam so that a later
        /// save inserts a new parameter.
        /// </summary>
        private void NewParameter_Click(object sender, RoutedEventArgs e)
        {
            ParameterProperties.IsSelected = true;
            inputOrParam = true;
            ReportParameterIDTxtBox.Text = "";
            ParameterId.Text = "";
            ParameterNameTxtBox.Text = "";
            ParameterTypeComb.Text = "";
            BeforeOperatorTxtBox.Text = "";
            ParameterColumnTxtBox.Text = "";
            InMiddleOperatorTxtBox.Text = "";
            ParameterValueTxtBox.Text = "";
            AfterOperatorTxtBox.Text = "";
        }

        /// <summary>
        /// Loads the selected parameter by idParameter and clears inputOrParam so a later save
        /// updates it. First throws InvalidOperationException if no row matches. The tab switch and
        /// the flag change also happen with no selection, leaving the form's current contents in
        /// place.
        /// </summary>
        private void EditParameter_Click(object sender, RoutedEventArgs e)
        {

            ParameterProperties.IsSelected = true;
            inputOrParam = false;
            if (ParametersList.SelectedValue != null)
            {
                int selIdParameter = Convert.ToInt32(ParametersList.SelectedValue.ToString());

                ReportQueryEntities2 context = new ReportQueryEntities2();
                Parameter ParameterTemp = context.Parameters.Where(x => x.idParameter == selIdParameter).First();

                ReportParameterIDTxtBox.Text = ParameterTemp.IDReport.ToString();
                ParameterId.Text = ParameterTemp.idParameter.ToString();
                ParameterTypeComb.Text = ParameterTemp.ParameterType;
                BeforeOperatorTxtBox.Text = ParameterTemp.BeforeOperator;
                InMiddleOperatorTxtBox.Text = ParameterTemp.InMidOperator;
                ParameterNameTxtBox.Text = ParameterTemp.ParameterName;
                ParameterValueTxtBox.Text = ParameterTemp.ParameterValue;
                AfterOperatorTxtBox.Text = ParameterTemp.AfterOperator;
                ParameterColumnTxtBox.Text = ParameterTemp.ParameterColumn;
            }
        }


    }


}
