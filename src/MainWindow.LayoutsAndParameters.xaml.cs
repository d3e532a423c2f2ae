using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity.Infrastructure;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media.Effects;
using System.Windows.Shapes;

namespace Reports
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Deletes the parameter selected in ParametersList and refreshes the list for its report.
        /// The tab is switched to ParameterProperties first and ListofParameters last, so the list
        /// tab is the one left selected after a delete.
        /// </summary>
        private void DeleteParameter_Click(object sender, RoutedEventArgs e)
        {
            ParameterProperties.IsSelected = true;
            if (ParametersList.SelectedValue != null)
            {
                // SelectedValue holds the idParameter of the selected row; Convert.ToInt32 throws
                // if it is not numeric.
                int selIdParameter = Convert.ToInt32(ParametersList.SelectedValue);
                var dc = new ReportQueryEntities2();
                // First throws InvalidOperationException when no row has this id, and nothing in
                // this handler catches it.
                var deleteParameter = dc.Parameters.First(x => x.idParameter == selIdParameter);
                dc.Parameters.Remove(deleteParameter);
                dc.SaveChanges();

                ParametersListList.Clear();
                ListofParameters.IsSelected = true;
                // deleteParameter is still an object in memory after SaveChanges, so its IDReport
                // can pick out the remaining rows of the same report. The deleted row is no longer
                // in the query result.
                foreach (var x in dc.Parameters.Where(s => s.IDReport == deleteParameter.IDReport).ToList())
                {
                    // Each row is copied into a new Parameter that is not attached to dc, so the
                    // grid works with plain objects rather than the context's tracked entities.
                    Parameter itemParam = new Parameter();
                    itemParam.idParameter = x.idParameter;
                    itemParam.IDReport = x.IDReport;
                    itemParam.ParameterName = x.ParameterName;
                    itemParam.ParameterType = x.ParameterType;//combobox
                    itemParam.BeforeOperator = x.BeforeOperator;
                    itemParam.ParameterColumn = x.ParameterColumn;
                    itemParam.InMidOperator = x.InMidOperator;
                    itemParam.ParameterValue = x.ParameterValue;
                    itemParam.AfterOperator = x.AfterOperator;
                    ParametersListList.Add(itemParam);
                }

                // Assigning the same collection again would not be seen as a change, so
                // ItemsSource is cleared first to make the grid rebuild its rows from the
                // refreshed list.
                ParametersList.ItemsSource = null;
                ParametersList.ItemsSource = ParametersListList;
            }
        }

        /// <summary>
        /// Saves the pivot layout of currentReport as AttribAssign rows. IdAttribution records
        /// which list a name came from: 1 availableCol, 2 Attributes, 3 Values, 4 Wymiary and 5 the
        /// value format string. Old rows are deleted and committed before any insert, so an
        /// exception part-way leaves the report with only the rows saved so far, and the message
        /// box reports it.
        /// </summary>
        private void SaveAssignment_Click(object sender, RoutedEventArgs e)
        {
            // One AttribAssign instance is reused for every row. Each loop sets the fields it
            // needs before adding it to a fresh context.
            var save = new AttribAssign();
            try
            {
                //first - clear  old configuration
                using (var dc = new ReportQueryEntities2())
                {
                    // Every existing row of this report is removed, whatever its IdAttribution,
                    // before the new layout is written.
                    var AssigmentsToDelete = dc.AttribAssigns.Where(s => s.IdReport == currentReport.Id);
                    foreach (AttribAssign assignment in AssigmentsToDelete)
                    {
                        dc.AttribAssigns.Remove(assignment);
                    }

                    dc.SaveChanges();

                }
                //SaveAssign fields                
                foreach (var x in availableCol.Items)
                {
                    save.IdAttribution = 1;
                    save.IdReport = currentReport.Id;
                    save.AttributeName = x.ToString();
                    save.ShowSubtotal = false;
                    using (var dc = new ReportQueryEntities2())
                    {
                        dc.AttribAssigns.Add(save);
                        dc.SaveChanges();
                    }
                }
                //save Attributs                
                foreach (var x in Attributes.Items)
                {
                    save.IdAttribution = 2;
                    save.IdReport = currentReport.Id;
                    save.AttributeName = x.ToString();

                    // The subtotal flag comes from the SubtotalsAttribut entry whose Name equals
                    // the attribute text. If several entries match, the last one wins.
                    foreach (CheckedListItem a in SubtotalsAttribut)
                    {
                        if (a.Name == x.ToString())
                        {
                            save.ShowSubtotal = a.IsChecked;
                        }
                    }
                  
                    using (var dc = new ReportQueryEntities2())
                    {
                        dc.AttribAssigns.Add(save);
                        dc.SaveChanges();
                    }
                }
                //save Values                
                foreach (var x in Values.Items)
                {
                    save.IdAttribution = 3;
                    save.IdReport = currentReport.Id;
                    save.AttributeName = x.ToString();
                    save.ShowSubtotal = false;
                    using (var dc = new ReportQueryEntities2())
                    {
                        dc.AttribAssigns.Add(save);
                        dc.SaveChanges();
                    }
                }
                //save Format String
                if (texBoxFormatString.Text != "")
                {
                    save.IdAttribution = 5;
                    save.IdReport = currentReport.Id;
                    save.AttributeName = "defaultValueFormat";
                    save.Property = texBoxFormatString.Text;
                    using (var dc = new ReportQueryEntities2())
                    {
                        dc.AttribAssigns.Add(save);
                        dc.SaveChanges();
                    }
                }
                //save Dymension                
                foreach (var x in Wymiary.Items)
                {
                    save.IdAttribution = 4;
                    save.IdReport = currentReport.Id;
                    save.AttributeName = x.ToString();
                    save.ShowSubtotal = false;
                    using (var dc = new ReportQueryEntities2())
                    {
                        dc.AttribAssigns.Add(save);
                        dc.SaveChanges();
                    }
                }
                
                MessageBox.Show("Layout successfully saved.");
            }
            catch (Exception ex)
            {
                MessageBox.Show("Exception: " + ex.Message);
            }
        }

        /// <summary>
        /// Saves the chart layout of currentReport with the same delete-then-insert scheme and
        /// IdAttribution codes 1 to 4, read from the chart-side lists. Attribute rows also carry
        /// the chart type, the X-axis numeric flag and both axis steps. Unlike
        /// SaveAssignment_Click, it shows no message on success.
        /// </summary>
        private void SaveAssignment_Click1(object sender, RoutedEventArgs e)
        {
            var save = new AttribAssign();
            try
            {
                // Step text that is not a number throws here, before the old layout is deleted.
                if (Attributes1.Items.Count > 0) { Convert.ToDecimal(precisionX.Text); Convert.ToDecimal(precisionY.Text); }
                using (var dc = new ReportQueryEntities2())
                {
                    var AssigmentsToDelete = dc.AttribAssigns.Where(s => s.IdReport == currentReport.Id);
                    foreach (AttribAssign assignment in AssigmentsToDelete)
                    {
                        dc.AttribAssigns.Remove(assignment);
                    }

                    dc.SaveChanges();

                }              
                // Available columns are stored with code 1 and no subtotal.
                foreach (var x in availableCol1.Items)
                {
                    save.IdAttribution = 1;
                    save.IdReport = currentReport.Id;
                    save.AttributeName = x.ToString();
                    save.ShowSubtotal = false;
                    using (var dc = new ReportQueryEntities2())
                    {
                        dc.AttribAssigns.Add(save);
                        dc.SaveChanges();
                    }
                }                
                foreach (var x in Attributes1.Items)
                {
                    save.IdAttribution = 2;
                    save.IdReport = currentReport.Id;
                    save.AttributeName = x.ToString();
                    // Chart attribute rows always get ShowSubtotal true, and the chart settings
                    // are copied onto each of them.
                    save.ShowSubtotal = true;
                    save.TypeOfChart = ChartTypeComb.Text;
                    // IsChecked is a bool?, so it maps to 1 only when true, and to 0 both when
                    // false and when null.
                    save.XaxeNumeric = Convert.ToInt16(XaxeIsNumeric.IsChecked == true ? 1 : 0);
                    // Both steps were already parsed once before the delete, so with items
                    // present, text that is not a number has stopped the save before anything was
                    // removed. Parsing uses the current culture.
                    save.XaxeStep = Convert.ToDecimal(precisionX.Text);
                    save.YaxeStep = Convert.ToDecimal(precisionY.Text);
                    using (var dc = new ReportQueryEntities2())
                    {
                        dc.AttribAssigns.Add(save);
                        dc.SaveChanges();
                    }
                }                
                foreach (var x in Values1.Items)
                {
                    save.IdAttribution = 3;
                    save.IdReport = currentReport.Id;
                    save.AttributeName = x.ToString();
                    save.ShowSubtotal = false;
                    // The shared save object still holds the chart settings of the attribute rows,
                    // so they are cleared here to keep value rows free of them.
                    save.TypeOfChart =null;
                    save.XaxeNumeric = null;
                    save.XaxeStep = null;
                    save.YaxeStep = null;
                    using (var dc = new ReportQueryEntities2())
                    {
                        dc.AttribAssigns.Add(save);
                        dc.SaveChanges();
                    }
                }
                // Dimension rows get code 4 and ShowSubtotal false.
                foreach (var x in Wymiary1.Items)
                {
                    save.IdAttribution = 4;
                    save.IdReport = currentReport.Id;
                    save.AttributeName = x.ToString();
                    save.ShowSubtotal = false;
                    using (var dc = new ReportQueryEntities2())
                    {
                        dc.AttribAssigns.Add(save);
                        dc.SaveChanges();
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Exception: " + ex.Message);
            }
        }

        private void ExitAplication_Click(object sender, RoutedEventArgs e)
        {
            // Shutdown ends the application, not just this window.
            Application.Current.Shutdown();
        }

        /// <summary>
        /// Either inserts a new parameter or updates the selected one from the edit text boxes.
        /// inputOrParam chooses the path: true adds a row for the report selected in
        /// MIVOLIX_contentOfDirectory, and false overwrites the row selected in ParametersList.
        /// Both paths then rebuild ParametersListList for that report.
        /// </summary>
        private void SaveChangeParam_Click(object sender, RoutedEventArgs e)
        {
            if (inputOrParam == true)
            {
                using (var dc = new ReportQueryEntities2())
                {
                    // id of current report
                    Int64 reportId = Convert.ToInt64(MIVOLIX_contentOfDirectory.SelectedValue.ToString().Substring(1, MIVOLIX_contentOfDirectory.SelectedValue.ToString().Length - 1));
                    // Find returns null for an unknown id, and reportRow.Id then throws, because
                    // this path has no try block.
                    ReportsList reportRow = dc.ReportsLists.Find(reportId);

                    //create 
                    Parameter newItemParam = new Parameter();
                    newItemParam.IDReport = reportRow.Id;
                    newItemParam.InMidOperator = InMiddleOperatorTxtBox.Text;
                    newItemParam.ParameterColumn = ParameterColumnTxtBox.Text;
                    newItemParam.ParameterName = ParameterNameTxtBox.Text;
                    newItemParam.ParameterType = ParameterTypeComb.Text;
                    newItemParam.ParameterValue = ParameterValueTxtBox.Text;
                    newItemParam.AfterOperator = AfterOperatorTxtBox.Text;
                    newItemParam.BeforeOperator = BeforeOperatorTxtBox.Text;

                    // The id of the new parameter is not set here; it is read back through the
                    // requery below.
                    dc.Parameters.Add(newItemParam);
                    dc.SaveChanges();

                    ParametersListList.Clear();
                    ListofParameters.IsSelected = true;
                    foreach (var x in dc.Parameters.Where(s => s.IDReport == newItemParam.IDReport).ToList())
                    {
                        Parameter itemParam = new Parameter();
                        itemParam.idParameter = x.idParameter;
                        itemParam.IDReport = x.IDReport;
                        itemParam.ParameterName = x.ParameterName;
                        itemParam.ParameterType = x.ParameterType;//combobox
                        itemParam.BeforeOperator = x.BeforeOperator;
                        itemParam.ParameterColumn = x.ParameterColumn;
                        itemParam.InMidOperator = x.InMidOperator;
                        itemParam.ParameterValue = x.ParameterValue;
                        itemParam.AfterOperator = x.AfterOperator;
                        ParametersListList.Add(itemParam);
                    }

                    ParametersList.ItemsSource = null;
                    ParametersList.ItemsSource = ParametersListList;
                }
            }
            else
            {
                // Nothing happens on the update path unless a row is selected.
                if (ParametersList.SelectedItem != null)
                {
                    //select table Parameters from database
                    var dc = new ReportQueryEntities2();

                    int selIdParameter = Convert.ToInt32(ParametersList.SelectedValue.ToString());

                    //find row in Database (not in DataGrid)  and change this
                    var original = dc.Parameters.Find(selIdParameter);

                    // An id that no longer exists is skipped, and the list is not refreshed.
                    if (original != null)
                    {
                        original.InMidOperator = InMiddleOperatorTxtBox.Text;
                        original.ParameterColumn = ParameterColumnTxtBox.Text;
                        original.ParameterName = ParameterNameTxtBox.Text;
                        original.ParameterType = ParameterTypeComb.Text;
                        original.ParameterValue = ParameterValueTxtBox.Text;
                        original.AfterOperator = AfterOperatorTxtBox.Text;
                        original.BeforeOperator = BeforeOperatorTxtBox.Text;
                        // The changed row is saved before the requery, so the rebuilt list shows
                        // the new values.
                        dc.SaveChanges();
                        ParametersListList.Clear();
                        ListofParameters.IsSelected = true;
                        foreach (var x in dc.Parameters.Where(s => s.IDReport == original.IDReport).ToList())
                        {
                            Parameter itemParam = new Parameter();
                            itemParam.idParameter = x.idParameter;
                            itemParam.IDReport = x.IDReport;
                            itemParam.ParameterName = x.ParameterName;
                            itemParam.ParameterType = x.ParameterType;//combobox
                            itemParam.BeforeOperator = x.BeforeOperator;
                            itemParam.ParameterColumn = x.ParameterColumn;
                            itemParam.InMidOperator = x.InMidOperator;
                            itemParam.ParameterValue = x.ParameterValue;
                            itemParam.AfterOperator = x.AfterOperator;
                            ParametersListList.Add(itemParam);
                        }
                        ParametersList.ItemsSource = null;
                        ParametersList.ItemsSource = ParametersListList;
                    }
                }
            }
            // Runs on both paths, so the parameter list tab ends up selected even when nothing was
            // saved.
            ListofParameters.IsSelected = true;
        }

        /// <summary>
        /// Copies an edited cell's text into the matching entry of ParametersListList by row index.
        /// This relies on the grid rows following the list order. The change stays in memory only:
        /// nothing here calls SaveChanges.
        /// </summary>
        private void ParametersList_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            try
            {
                // The cast to TextBox and the index lookup can both throw. Either failure lands in
                // the catch, which shows guidance instead of storing the value.
                ParametersListList[e.Row.GetIndex()].ParameterValue = ((TextBox)e.EditingElement).Text;
            }
            catch
            {
                MessageBox.Show(("The Parameter Value was not imputed. If you try to edit the parameters: Please, select the line of edited parameter and press button EditParameter. If you try to change temporary the value of the parameter for opening of the report: Please, try one more time and confirm by pressing the enter key. " + ", RowIndex" + e.Row.GetIndex().ToString() + ", ParameterName:" + ((TextBox)e.EditingElement).Text).ToString());
            }
        }

        /// <summary>
        /// Hides the id and type columns that the directory grid generates from its item
        /// properties. Header text equals the property name, so the cases must match those names
        /// exactly.
        /// </summary>
        private void MIVOLIX_contentOfDirectory_AutoGeneratingColumn(object sender, DataGridAutoGeneratingColumnEventArgs e)
        {
            switch (e.Column.Header.ToString())
            {
                case "Cid":
                    e.Column.Visibility = Visibility.Collapsed;
                    break;
                case "ParentID":
                    e.Column.Visibility = Visibility.Collapsed;
                    break;
                case "ObjectType":
                    e.Column.Visibility = Visibility.Collapsed;
                    break;
                case "Id":
                    e.Column.Visibility = Visibility.Collapsed;
                    break;
                default:
                    break;
            }

        }
        /// <summary>
        /// Makes the visible report columns read-only and widens ReportName. Connection, credential
        /// and grouping columns are collapsed so they never appear in the list.
        /// </summary>
        private void ReportList_AutoGeneratingColumn(object sender, DataGridAutoGeneratingColumnEventArgs e)
        {

            switch (e.Column.Header.ToString())
            {
                case "ReportName":
                    e.Column.IsReadOnly = true;
                    e.Column.Width = 480.0;
                    break;
                case "Property":
                    e.Column.IsReadOnly = true;
                    break;
                case "Description":
                    e.Column.IsReadOnly = true;
                    // The style is looked up in the window's resources; as Style yields null when
                    // the resource is not a Style.
                    e.Column.CellStyle = FindResource("CellStyleListReportsDescription") as Style;
                    break;
                case "DataSet":
                case "Server":
                case "Database":
                case "User":
                case "Password":
                // Hidden as well as the connection fields. A collapsed column still exists in the
                // grid, so its index and binding are unchanged.
                case "Parameters":
                case "GroupOfReports":
                case "IdGroupOfReports":
                case "IntegratedWindowsAuthentication":
                case "DefaultDataSource":
                    e.Column.Visibility = Visibility.Collapsed;
                    break;
                default:
                    break;
            }

        }

        /// <summary>
        /// Only ParameterValue is left editable, and the key and type columns are read-only with
        /// their own style. This matters for ParametersList_CellEditEnding, which stores only a
        /// TextBox edit.
        /// </summary>
        private void ParametersList_AutoGeneratingColumn(object sender, DataGridAutoGeneratingColumnEventArgs e)
        {
            switch (e.Column.Header.ToString())
            {
                case "ParameterValue":
                    e.Column.CellStyle = FindResource("CellStyleParametersValue") as Style;
                    break;
                case "ParameterName":
                    e.Column.CellStyle = FindResource("CellStyleParametersName") as Style;
                    e.Column.IsReadOnly = true;
                    break;
                case "idParameter":
                case "IDReport":
                case "ParameterType":
                case "ParameterColumn":
                    e.Column.CellStyle = FindResource("CellStyleParameterNotEditable") as Style;
                    e.Column.IsReadOnly = true;
                    break;
                case "BeforeOperator":
                case "InMidOperator":
                case "AfterOperator":
                // ReportsList is collapsed with the operator columns, so the grid shows only the
                // value and the read-only columns.
                case "ReportsList":
                    e.Column.Visibility = Visibility.Collapsed;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Hides the editor tabs when the directory or report display tab becomes selected. The two
        /// checks are independent, so both blocks would run if both tabs reported selected.
        /// </summary>
        private void TabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (ListofDirectories.IsSelected == true)
            {
                ChartProperties.Visibility = Visibility.Hidden;
                Chart1.Visibility = Visibility.Hidden;
                PieChart.Visibility = Visibility.Hidden;
                ListofParameters.Visibility = Visibility.Hidden;
                ReportProperties.Visibility = Visibility.Hidden;
                ParameterProperties.Visibility = Visibility.Hidden;
                GroupingOfReports.Visibility = Visibility.Hidden;
            }
            if (ReportDisplay.IsSelected == true)
            {
                ListofParameters.Visibility = Visibility.Hidden;
                ReportProperties.Visibility = Visibility.Hidden;
                ParameterProperties.Visibility = Visibility.Hidden;
                GroupingOfReports.Visibility = Visibility.Hidden;

                //change in dglist  attributes..id = 1 , this is change, becouse not allow changing columns, becouse not allow indexer changes

                if (dglista.Columns.Count > 0) { if (dglista.Columns[0].Visibility == Visibility.Visible) { dglista.Columns[0].Visibility = Visibility.Hidden; } };

            }
        }
        private void ParameterTypeComb_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Keeps the field pointing at the control that raised the event; as ComboBox yields
            // null for any other sender.
            ParameterTypeComb = sender as ComboBox;
        }
        private void GroupOfReportsComb_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            GroupOfReportsComb = sender as ComboBox;
            // Copies the chosen group text, such as "3. Sales", into the text box. A non-string
            // item gives null.
            GroupOfReportsCombTextBox.Text = GroupOfReportsComb.SelectedItem as string;
        }
        /// <summary>
        /// Supplies the fixed list of parameter types each time the combo box loads.
        /// </summary>
        private void ParameterTypeComb_Loaded(object sender, RoutedEventArgs e)
        {
            List<string> _parameterTypes = new List<string>();
            _parameterTypes.Add("Text");
            _parameterTypes.Add("Decimal");
            _parameterTypes.Add("Int");
            _parameterTypes.Add("Bit");
            _parameterTypes.Add("Date");
            _parameterTypes.Add("Real");
            _parameterTypes.Add("DateTime");
            ParameterTypeComb.ItemsSource = _parameterTypes;
        }
        /// <summary>
        /// Fills the group combo box with one "Gid. Gname" entry per hierarchy row. For example,
        /// Gid 3 and Gname Sales give "3. Sales". Database errors are shown in a message box and
        /// leave the list unset.
        /// </summary>
        private void GroupOfReportsComb_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                List<string> _groupsOfReports = new List<string>();
                var dc = new ReportQueryEntities2();
                foreach (var x in dc.MIVOLIX_Hierarchy_List.ToList())
                {
                    _groupsOfReports.Add(x.Gid.ToString() + ". " + x.Gname);
                }
                GroupOfReportsComb.ItemsSource = _groupsOfReports;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void ChartTypeComb_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ChartTypeComb = sender as ComboBox;//run when selection is changed. Changes  ChartTypeComb object type 
            // ChartType holds the chosen chart name, or null when the selected item is not a
            // string.
            ChartType = ChartTypeComb.SelectedItem as string;
            Console.WriteLine("ChartType" + ChartType + "ChartType" + ChartTypeComb.SelectedItem);
        }
        /// <summary>
        /// Supplies the three chart type names stored in TypeOfChart by SaveAssignment_Click1.
        /// </summary>
        private void ChartTypeComb_Loaded(object sender, RoutedEventArgs e)
        {
            List<string> _ChartTypes = new List<string>();
            _ChartTypes.Add("Line chart");
            _ChartTypes.Add("Column chart");
            _ChartTypes.Add("Pie chart");
            ChartTypeComb.ItemsSource = _ChartTypes;
        }

        private void MenuItem_Click(object sender, RoutedEventArgs e)
        {
            MessageBox.Show("by John Sample: john.sample@mail.example, Free to distribute, All rights reserved");
        }

        private void MenuItem_Click_1(object sender, RoutedEventArgs e)
        {
            MessageBox.Show("...will be developed");
        }

        private void MenuItem_Click_2(object sender, RoutedEventArgs e)
        {
            MessageBox.Show("...will be developed");
        }

        /// <summary>
        /// Builds the chart data table from the pivot lists and shows it in dglista, filtered by
        /// the subtotal checkboxes. It runs only when at least one dimension is chosen; otherwise
        /// the grid is left as it was.
        /// </summary>
        private void DisplayChart_Click(object sender, RoutedEventArgs e)
        {
            expander.IsExpanded = false;
            // These casts run before the try block, so a list item that is not a string throws out
            // of the handler.
            string[] atributs = Attributes.Items.Cast<string>().ToArray();
            string[] values = Values.Items.Cast<string>().ToArray();
            string[] dymensions = Wymiary.Items.Cast<string>().ToArray();
            try
            {
                if (dymensions.Count() > 0)
                {
                    PreChartTable pct = new PreChartTable(_dt);
                    // The prepared table's default view is stored in the shared dv, which the grid
                    // then binds to.
                    dv = pct.PreChartTableData(atributs, values, dymensions).DefaultView;
                    string noFormat = "|";
                    string expres;
                    foreach (var a in SubtotalsAttribut)
                    {
                        if (!a.IsChecked)
                        {
                            // Each unchecked subtotal adds its 1-based position. For example,
                            // unchecked items at indexes 0 and 2 build "|,1,3".
                            noFormat += "," + (SubtotalsAttribut.IndexOf(a) + 1).ToString();
                        }
                    }
                    // The leading "|," is stripped to leave "1,3", which becomes the filter
                    // "Format not in(1,3)". With nothing unchecked, the text stays "|" and the
                    // filter "1=1" keeps every row.
                    if(noFormat.Replace("|,", "")!="|")
                    {
                    expres = "Format not in(" + noFormat.Replace("|,", "") + ")";
                    }
                    else expres = "1=1";
                    

                    dv.RowFilter = expres;
                    dglista.ItemsSource = dv;
                    // UpdateLayout makes the grid generate its columns now, so column 0 exists and
                    // can be hidden straight after binding.
                    dglista.UpdateLayout();
                    if (dglista.Columns.Count > 0)
                    { dglista.Columns[0].Visibility = Visibility.Hidden; }             
                }
            }
            catch (Exception ex)
            { MessageBox.Show(ex.Message); }
        }

        /// <summary>
        /// Forwards the button click to SchowChart, which draws the chart.
        /// </summary>
        private void SchowChart_Click1(object sender, RoutedEventArgs e)
        {
            SchowChart();
        }
    }
}
