/*
 * Runs each report's stored SQL query against that report's own server and loads the result into
 * the shared DataTable _dt. It then either restores the report's saved pivot and chart layout from
 * its AttribAssigns rows or lists the result's columns for a new layout. The handlers below fill
 * the report form for creating or editing a report. Copy and delete change the ReportsList table
 * and rebuild the directory listing shown in MIVOLIX_contentOfDirectory. New_Click fills the
 * connection fields of currentReport and EditReport_Click fills ParametersListList; OpenReport
 * reads both, so it depends on them having run. Items in the listing carry a leading kind digit,
 * "1" for a report and "2" for a directory, followed by the id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.ComponentModel;
using System.Windows.Threading;
using System.Data.SqlClient;
using System.Data;


namespace Reports
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window, INotifyPropertyChanged
    {
        #region Callings
        /// <summary>
        /// Loads the selected report's data into _dt, then rebuilds the pivot lists from saved
        /// configuration or from the result's column names. The wait cursor is reset on every exit,
        /// including the two early returns inside.
        /// </summary>
        private void OpenReport()
        {
            // Set before any work so the database round trips show a busy cursor. Each return path
            // below sets it back to null.
            Mouse.OverrideCursor = Cursors.Wait;
            // With nothing selected the whole body is skipped, but the expander is still opened at
            // the end.
            if (MIVOLIX_contentOfDirectory.SelectedValue != null)
            {
                //if selected value is of type report
                if (Convert.ToInt64(MIVOLIX_contentOfDirectory.SelectedValue.ToString().Substring(0, 1)) == 1)
                {
                    // The layout lists are emptied up front, so a failed query leaves them empty
                    // rather than showing the previous report's layout.
                    availableCol.Items.Clear();
                    Attributes.Items.Clear();
                    Wymiary.Items.Clear();
                    Values.Items.Clear();
                    SubtotalsAttribut.Clear();
                    ListBoxml.ItemsSource = null;

                    string myConnectionString;
                    string myQuery;
                    int pricePoint = 5;
                    // The auth mode comes from the checkbox here, not from the stored report;
                    // New_Click uses the stored IntegratedWindowsAuthentication flag instead.
                    // Persist Security Info=True keeps the password readable in the connection's
                    // ConnectionString after it opens.
                    if (IntegratedWindowsAuthentication.IsChecked == true)
                        myConnectionString = "Data Source=" + currentReport.Server + ";" +
                            "Initial Catalog=" + currentReport.Database + ";" +
                            "Persist Security Info=True;" +
                            "Integrated Security=True";
                    else
                        myConnectionString = "Data Source=" + currentReport.Server + ";" +
                            "Initial Catalog=" + currentReport.Database + ";" +
                            "Persist Security Info=True;" +
                            "User ID=" + currentReport.User + ";" +
                            "Password=" + currentReport.Password;

                    // The report's stored query text becomes the command text, run as plain text
                    // with a semicolon appended.
                    myQuery = currentReport.DataSet + ";";
                    using (SqlConnection myConnection = new SqlConnection(myConnectionString))
                    {

                        // The command is created inside the using block, so the connection is
                        // disposed however the block exits.
                        SqlCommand myCommand = new SqlCommand(myQuery, myConnection);
                        // @pricePoint is always supplied with the fixed value 5, whether or not
                        // the stored query refers to it.
                        myCommand.Parameters.AddWithValue("@pricePoint", pricePoint);
                        // ParametersListList is the list EditReport_Click builds from the
                        // Parameters table for the same report. If that handler has not run for
                        // this report, these are whatever parameters it last held.
                        foreach (Parameter p in ParametersListList)
                        {

                            // The stored type string picks the SQL type. Matching is exact and
                            // case-sensitive, so "text" or "Varchar" matches no branch and adds no
                            // parameter.
                            if (p.ParameterType == "Text")
                            {
                                myCommand.Parameters.Add(p.ParameterName, SqlDbType.NVarChar);
                            }
                            else
                                if (p.ParameterType == "Decimal")
                                {
                                    myCommand.Parameters.Add(p.ParameterName, SqlDbType.Decimal);
                                }
                                else
                                    if (p.ParameterType == "Int")
                                    {
                                        myCommand.Parameters.Add(p.ParameterName, SqlDbType.Int);
                                    }
                                    else
                                        if (p.ParameterType == "Bit")
                                        {
                                            myCommand.Parameters.Add(p.ParameterName, SqlDbType.Bit);
                                        }
                                        else
                                            if (p.ParameterType == "Date")
                                            {
                                                myCommand.Parameters.Add(p.ParameterName, SqlDbType.Date);
                                            }
                                            else
                                                if (p.ParameterType == "Real")
                                                {
                                                    myCommand.Parameters.Add(p.ParameterName, SqlDbType.Real);
                                                }
                                                else
                                                    if (p.ParameterType == "DateTime")
                                                    {
                                                        myCommand.Parameters.Add(p.ParameterName, SqlDbType.DateTime);
                                                    }
                            // When no branch matched, the lookup by name finds no parameter and
                            // throws. The message is shown, and the loop moves on to the next
                            // parameter.
                            try
                            {
                                // The value is assigned after the typed parameter is added, so the
                                // server converts it to the declared type. For example, a "Date"
                                // parameter gets SqlDbType.Date.
                                myCommand.Parameters[p.ParameterName].Value = p.ParameterValue;
                            }
                            catch (Exception ex)
                            {
                                MessageBox.Show(ex.Message);
                            }
                        }
                        // Starts true and is cleared only by the catch below, so layout work runs
                        // only after a successful load.
                        bool dataLoaded = true;
                        try
                        {

                            // Opening the connection, executing the query and loading the table
                            // share one try. A bad server, bad credentials or a SQL error all end
                            // with a message and an unchanged layout.
                            myConnection.Open();

                            SqlDataReader myReader = myCommand.ExecuteReader();
                            // DataTable.Load merges the incoming schema into existing columns, so
                            // rows and columns are cleared first. Otherwise a report returning
                            // columns X,Y after one returning A,B would leave the table with
                            // A,B,X,Y.
                            _dt.Clear();
                            _dt.Columns.Clear();
                            _dt.Load(myReader);
                            myReader.Close();

                        }
                        catch (Exception ex)
                        {
                            // Only the exception text is shown; the cursor is still reset at the
                            // end of the method.
                            MessageBox.Show("Exception: " + ex.Message);
                            dataLoaded = false;
                        }


                        // Layout restoration runs only when the data load succeeded.
                        if (dataLoaded)
                        {
                            try
                            {


                                // Both sets of lists, with and without the 1 suffix, are cleared
                                // so the two views start from the same empty state before being
                                // refilled in parallel.
                                availableCol.Items.Clear();
                                Attributes.Items.Clear();
                                Values.Items.Clear();
                                Wymiary.Items.Clear();
                                availableCol1.Items.Clear();
                                Attributes1.Items.Clear();
                                Values1.Items.Clear();
                                Wymiary1.Items.Clear();


                                // A report marked as a chart also reveals and selects the chart
                                // properties tab. The tab is not hidden again here for reports
                                // that are not charts.
                                if (currentReport.Property == "Chart")
                                {
                                    ChartProperties.Visibility = System.Windows.Visibility.Visible;
                                    ChartProperties.IsSelected = true;
                                }


                                // A fresh context is used for the configuration lookup. Rows in
                                // AttribAssigns for this report are grouped by IdAttribution: 1
                                // available columns, 2 attributes and subtotals, 3 values, 4
                                // Wymiary, and 5 a value format string.
                                ReportQueryEntities2 e = new ReportQueryEntities2();
                                //check if exist config in database connected to this report
                                if (e.AttribAssigns.Where(s => s.IdReport == currentReport.Id).Count() > 0)
                                {
                                    //configuration was found in datatable - we load it into the list
                                    foreach (AttribAssign a in e.AttribAssigns.Where(s => s.IdReport == currentReport.Id).Where(t => t.IdAttribution == 1))
                                    {
                                        // Rows with a null name are reported by a message naming
                                        // the target list and are not added.
                                        if (a.AttributeName != null)
                                        {
                                            availableCol.Items.Add(a.AttributeName);
                                            availableCol1.Items.Add(a.AttributeName);
                                        }
                                        else
                                            MessageBox.Show("availableCol");
                                    }

                                    // IdAttribution 2 rows are read twice: here for the subtotal
                                    // checklist, and again below for the Attributes lists and
                                    // chart settings.
                                    foreach (AttribAssign a in e.AttribAssigns.Where(s => s.IdReport == currentReport.Id).Where(t => t.IdAttribution == 2))
                                    {
                                        if (a.AttributeName != null)
                                        {
                                            CheckedListItem subtotal = new CheckedListItem();
                                            subtotal.Name = a.AttributeName;
                                            // Only a ShowSubtotal equal to true checks the item;
                                            // any other stored value leaves it unchecked.
                                            subtotal.IsChecked = a.ShowSubtotal == true;
                                            SubtotalsAttribut.Add(subtotal);
                                        }
                                        else
                                            MessageBox.Show(" Attributes");
                                    }
                                    // Cleared first because assigning the same collection again
                                    // would not make the list box re-read it.
                                    ListBoxml.ItemsSource = null;
                                    ListBoxml.ItemsSource = SubtotalsAttribut;

                                    // Value columns fill both Values and Values1 in stored order.
                                    foreach (AttribAssign a in e.AttribAssigns.Where(s => s.IdReport == currentReport.Id).Where(t => t.IdAttribution == 3))
                                    {
                                        if (a.AttributeName != null)
                                        {
                                            Console.Write("2809val" + a.AttributeName.ToString());
                                            Values.Items.Add(a.AttributeName);
                                            Values1.Items.Add(a.AttributeName);
                                        }
                                        else
                                            MessageBox.Show(" Values");
                                    }

                                    // Without any format row the format box falls back to "{0}".
                                    // When there are several, each overwrites the box, so the last
                                    // one read wins.
                                    if (e.AttribAssigns.Where(s => s.IdReport == currentReport.Id).Where(t => t.IdAttribution == 5).Count() > 0)
                                    {
                                        foreach (AttribAssign a in e.AttribAssigns.Where(s => s.IdReport == currentReport.Id).Where(t => t.IdAttribution == 5))
                                        {
                                            // A row needs both a name and a non-empty Property to
                                            // supply a format. For example, a Property of "{0:N2}"
                                            // becomes the box's text, while an empty one resets it
                                            // to "{0}" and shows a message.
                                            if (a.AttributeName != null && !string.IsNullOrEmpty(a.Property))
                                            {
                                                ValueStringFormat valueFormat = new ValueStringFormat();
                                                valueFormat.IDReport = a.IdReport;
                                                valueFormat.ColumnName = a.AttributeName;
                                                valueFormat.ValueFormat = a.Property;
                                                texBoxFormatString.Text = valueFormat.ValueFormat;
                                            }
                                            else
                                            {
                                                texBoxFormatString.Text = "{0}";
                                                MessageBox.Show("Format of Values");
                                            }
                                        }
                                    }
                                    else
                                        texBoxFormatString.Text = "{0}";

                                    // Wymiary rows fill both Wymiary and Wymiary1.
                                    foreach (AttribAssign a in e.AttribAssigns.Where(s => s.IdReport == currentReport.Id).Where(t => t.IdAttribution == 4))
                                    {
                                        if (a.AttributeName != null)
                                        {
                                            Wymiary.Items.Add(a.AttributeName);
                                            Wymiary1.Items.Add(a.AttributeName);
                                            Console.Write("2809dim" + a.AttributeName.ToString());
                                        }
                                        else
                                            MessageBox.Show(" Wymiary");
                                    }

                                    // The second pass over IdAttribution 2 fills the Attributes
                                    // lists. It also copies each row's chart type, numeric X axis
                                    // flag (1 means checked) and the two axis steps into the chart
                                    // controls.
                                    foreach (AttribAssign a in e.AttribAssigns.Where(s => s.IdReport == currentReport.Id).Where(t => t.IdAttribution == 2))
                                    {
                                        if (a.AttributeName != null)
                                        {
                                            Console.Write("2809att" + a.AttributeName.ToString());
                                            Attributes.Items.Add(a.AttributeName);
                                            Attributes1.Items.Add(a.AttributeName);
                                            ChartTypeComb.Text = a.TypeOfChart;
                                            XaxeIsNumeric.IsChecked = a.XaxeNumeric == 1;
                                            precisionX.Text = a.XaxeStep.ToString();
                                            precisionY.Text = a.YaxeStep.ToString();
                                        }
                                        else
                                            MessageBox.Show(" Attributes");

                                        // The first attribute row with a chart type ends the
                                        // method after showing the chart. Later IdAttribution 2
                                        // rows are then not added to Attributes, Refresh(_dt) is
                                        // not called, and the dglista reset and expander opening
                                        // at the end are skipped.
                                        if (a.TypeOfChart != null)
                                        {
                                            ChartTypeComb.Text = a.TypeOfChart;
                                            XaxeIsNumeric.IsChecked = a.XaxeNumeric == 1;

                                            precisionX.Text = a.XaxeStep.ToString();
                                            precisionY.Text = a.YaxeStep.ToString();
                                            Console.Write("2803dim" + a.AttributeName);
                                            SchowChart();
                                            Mouse.OverrideCursor = null;
                                            return;
                                        }
                                    }
                                    // Reached when no attribute row has a chart type. The loaded
                                    // table is then rendered through Refresh, and this return also
                                    // skips the code at the end of the method.
                                    Refresh(_dt);
                                    Mouse.OverrideCursor = null;
                                    return;
                                }


                                //check if exist config in database connected to this report
                                if (e.AttribAssigns.Where(s => s.IdReport == currentReport.Id).Count() == 0)
                                {
                                    //configuration was NOT found in datatable
                                    //let fill column name to mydata and availableCol
                                    foreach (DataColumn r in _dt.Columns)
                                    {
                                        // With no saved configuration, every result column is
                                        // offered as available in both lists, and the remaining
                                        // lists stay empty for the user to fill.
                                        if (r.ColumnName != null)
                                        {
                                            availableCol.Items.Add(r.ColumnName.ToString());
                                            availableCol1.Items.Add(r.ColumnName.ToString());
                                            Console.WriteLine(r.ColumnName.ToString());
                                        }

                                    }
                                }

                            }
                            catch (Exception ex) { MessageBox.Show("Exception: " + ex.Message); }
                        }



                        // Reached when there is no saved configuration or the load failed. It
                        // detaches whatever the grid showed before.
                        dglista.ItemsSource = null;



                    }
                }
                else
                    MessageBox.Show("Please select a report instead of a directory");
            }
            // Runs on every path that does not return early, including when nothing was selected.
            expander.IsExpanded = true;
            Mouse.OverrideCursor = null;

        }

        #endregion
        #region Control's code
        //button NEW - loads the data of the selected report and lists its columns
        private void New_Click(object sender, RoutedEventArgs e)
        {
            // The report display tab is selected even when the selection is not a report.
            ReportDisplay.IsSelected = true;
            // The first character of the selected value is the kind digit; only "1" (a report)
            // proceeds. With nothing selected, nothing happens and no message is shown.
            if (MIVOLIX_contentOfDirectory.SelectedValue != null && MIVOLIX_contentOfDirectory.SelectedValue.ToString().Substring(0, 1) == "1")//selected only REPORTS
            {
                // Substring(1) removes the kind digit and keeps the id.
                Int64 selecteditemm = Convert.ToInt64(MIVOLIX_contentOfDirectory.SelectedValue.ToString().Substring(1, MIVOLIX_contentOfDirectory.SelectedValue.ToString().Length - 1));
                // The id left after removing the kind digit is the key for Find. For example,
                // "142" gives report 42.
                ReportQueryEntities2 reportQuery = new ReportQueryEntities2();
                // Find returns the tracked entity for that key, or null when no report has it.
                ReportsList SelectedReport = reportQuery.ReportsLists.Find(selecteditemm);
                ReportIDTxtBox.Text = SelectedReport.Id.ToString();
                ReportNameTxtBox.Text = SelectedReport.ReportName;
                ReportDescriptionTxtBox.Text = SelectedReport.Description;
                ReportQueryTxtBox.Text = SelectedReport.DataSet;
                ReportServerTxtBox.Text = SelectedReport.Server;
                ReportDatabaseTxtBox.Text = SelectedReport.Database;
                ReportUserTxtBox.Text = SelectedReport.User;
                ReportPassswordTxtBox.Password = SelectedReport.Password;
                // Connection fields, name, description and query are copied into currentReport for
                // OpenReport to use. Property and the auth flag are not copied, so OpenReport
                // reads the auth mode from the checkbox.
                currentReport.Id = SelectedReport.Id;
                currentReport.ReportName = SelectedReport.ReportName;
                currentReport.Description = SelectedReport.Description;
                currentReport.DataSet = SelectedReport.DataSet;
                currentReport.Server = SelectedReport.Server;
                currentReport.Database = SelectedReport.Database;
                currentReport.User = SelectedReport.User;
                currentReport.Password = SelectedReport.Password;
                //parameters
                ReportQueryEntities2 parameterQuery = new ReportQueryEntities2();
                // The parameter grid is bound to a list read from the database here, not to
                // ParametersListList.
                int IdReport = SelectedReport.Id;
                ParametersList.ItemsSource = parameterQuery.Parameters.Where(s => s.IDReport == IdReport).ToList();
                //-----------------
                availableCol.Items.Clear();
                // Values1, Attributes1 and Wymiary1 are not cleared here, unlike in OpenReport.
                availableCol1.Items.Clear();
                Attributes.Items.Clear();
                Wymiary.Items.Clear();
                Values.Items.Clear();
                SubtotalsAttribut.Clear();
                ListBoxml.ItemsSource = null;

                //start checking of credentials
                string myConnectionString;
                // The SQL login form is built first and then replaced when the stored report uses
                // integrated authentication.
                myConnectionString = "Data Source=" + SelectedReport.Server + ";" +
                    "Initial Catalog=" + SelectedReport.Database + ";" +
                    "Persist Security Info=True;" +
                    "User ID=" + SelectedReport.User + ";" +
                    "Password=" + SelectedReport.Password;
                // A report saved with integrated authentication connects with it, as in OpenReport.
                if (SelectedReport.IntegratedWindowsAuthentication == true)
                    myConnectionString = "Data Source=" + SelectedReport.Server + ";" +
                        "Initial Catalog=" + SelectedReport.Database + ";" +
                        "Persist Security Info=True;" +
                        "Integrated Security=True";
                string myQuery;
                // As in OpenReport, the stored query runs as plain text with a semicolon appended.
                myQuery = SelectedReport.DataSet + ";";
                // Same fixed @pricePoint value as OpenReport uses.
                int pricePoint = 5;
                using (SqlConnection myConnection = new SqlConnection(myConnectionString))
                {
                    SqlCommand myCommand = new SqlCommand(myQuery, myConnection);
                    // The report's own parameters are added after @pricePoint, with their values.
                    myCommand.Parameters.AddWithValue("@pricePoint", pricePoint);
                    // Parameters are read from the database again rather than from the grid's
                    // list. AddWithValue lets each value's .NET type set the SQL type, unlike the
                    // explicit types chosen in OpenReport.
                    foreach (Parameter p in parameterQuery.Parameters.Where(s => s.IDReport == IdReport).ToList())
                    {
                        myCommand.Parameters.AddWithValue(p.ParameterName, p.ParameterValue);
                    }
                    // Cleared only by the catch, so the column listing runs only after a
                    // successful load.
                    bool dataLoaded = true;
                    try
                    {
                        myConnection.Open();

                        SqlDataReader myReader = myCommand.ExecuteReader();
                        // Rows and columns are cleared before Load so the schema comes only from
                        // this query's result.
                        _dt.Clear();
                        _dt.Columns.Clear();
                        _dt.Load(myReader);
                        myReader.Close();
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show("Exception: " + ex.Message);
                        dataLoaded = false;
                    }


                    // Only the available-column lists are filled; no saved configuration is read
                    // here.
                    if (dataLoaded)
                    {
                        try
                        {

                            // Each result column is listed once in each list.
                            availableCol.Items.Clear();
                            availableCol1.Items.Clear();
                            foreach (DataColumn r in _dt.Columns)
                            {
                                availableCol.Items.Add(r.ColumnName.ToString());
                                availableCol1.Items.Add(r.ColumnName.ToString());
                            }
                            // Shown only after the columns were listed without error.
                            MessageBox.Show("Data loaded.Go to Pivot Table Manager.");
                        }
                        catch (Exception ex) { MessageBox.Show("Exception: " + ex.Message); }
                    }

                    // Clears the grid whether or not the load succeeded.
                    dglista.ItemsSource = null;
                }                

            }
            else if (MIVOLIX_contentOfDirectory.SelectedValue != null)
                MessageBox.Show("Please select a report instead of a directory");

        }



        //define new report
        private void NewReport_Click(object sender, RoutedEventArgs e)
        {
            // All four property tabs are revealed and the report properties tab is selected, ready
            // for entry.
            ListofParameters.Visibility = System.Windows.Visibility.Visible;
            ReportProperties.Visibility = System.Windows.Visibility.Visible;
            ParameterProperties.Visibility = System.Windows.Visibility.Visible;
            GroupingOfReports.Visibility = System.Windows.Visibility.Visible;
            ReportProperties.IsSelected = true;
            // Set to true here and to false in EditReport_Click, so later code can tell which of
            // the two filled the form.
            inputOrReport = true;
            // Every field is blanked, including the password box and both checkboxes, so no values
            // from a previously edited report remain.
            ReportIDTxtBox.Text = "";
            ReportNameTxtBox.Text = "";
            ReportDescriptionTxtBox.Text = "";
            ReportQueryTxtBox.Text = "";
            ReportServerTxtBox.Text = "";
            ReportDatabaseTxtBox.Text = "";
            ReportUserTxtBox.Text = "";
            ReportPassswordTxtBox.Password = "";
            ShowAsChart.IsChecked=false;
            IntegratedWindowsAuthentication.IsChecked=false;
            GroupOfReportsComb.Text = "";


            // Here MIVOLIX_Hierarchy_List is the entity set of the new context, not the in-memory
            // field of the same name used further down.
            ReportQueryEntities2 ReportQuerry1 = new ReportQueryEntities2();
            // When the currently displayed directory exists, the group box is prefilled as "Gid.
            // Gname", for example "7. Name"; otherwise it keeps its previous text.
            if (ReportQuerry1.MIVOLIX_Hierarchy_List.Where(node => node.Gid == currentDispayedDirectoryID).Count() > 0)
            {
                MIVOLIX_Hierarchy_List SelecteGroup = ReportQuerry1.MIVOLIX_Hierarchy_List.Where(node => node.Gid == currentDispayedDirectoryID).First();
                GroupOfReportsCombTextBox.Text = SelecteGroup.Gid.ToString() + ". " + SelecteGroup.Gname;
            }
            


        }

        //edit exsisting report - the values are readed, 
        private void EditReport_Click(object sender, RoutedEventArgs e)
        {
            // Shows the same tabs as NewReport_Click and also enables the parameter buttons.
            // OpenReport1 is disabled while editing.
            ListofParameters.Visibility = System.Windows.Visibility.Visible;
            ReportProperties.Visibility = System.Windows.Visibility.Visible;
            ParameterProperties.Visibility = System.Windows.Visibility.Visible;
            GroupingOfReports.Visibility = System.Windows.Visibility.Visible;
            NewParameter.IsEnabled = true;
            EditSelected.IsEnabled = true;
            DeleteSelected.IsEnabled = true;
            OpenReport1.IsEnabled = false;
            ReportProperties.IsSelected = true;
            // False marks the form as filled from an existing report.
            inputOrReport = false;
            // With nothing selected only a message is shown, though the tabs above have already
            // been revealed.
            if (MIVOLIX_contentOfDirectory.SelectedValue != null)
            {
                // The outer catch handles a selected value whose first character is not a digit;
                // the inner one handles failures while loading the report.
                try
                {
                    if (Convert.ToInt64(MIVOLIX_contentOfDirectory.SelectedValue.ToString().Substring(0, 1)) == 1)
                    {
                        try
                        {
                            // Drops the leading kind digit and parses the rest as the report id.
                            // For example, "15" gives 5.
                            Int64 selecteditemm = Convert.ToInt64(MIVOLIX_contentOfDirectory.SelectedValue.ToString().Substring(1, MIVOLIX_contentOfDirectory.SelectedValue.ToString().Length - 1));
                            ReportQueryEntities2 reportQuery = new ReportQueryEntities2();
                            ReportsList SelectedReport = reportQuery.ReportsLists.Find(selecteditemm);
                            ReportIDTxtBox.Text = SelectedReport.Id.ToString();
                            ReportNameTxtBox.Text = SelectedReport.ReportName;
                            ReportDescriptionTxtBox.Text = SelectedReport.Description;
                            int IdReport = SelectedReport.Id;
                            ReportQueryTxtBox.Text = SelectedReport.DataSet;
                            ReportServerTxtBox.Text = SelectedReport.Server;
                            ReportDatabaseTxtBox.Text = SelectedReport.Database;
                            ReportUserTxtBox.Text = SelectedReport.User;
                            ReportPassswordTxtBox.Password = SelectedReport.Password;
                            GroupOfReportsComb.Text = "";
                            // The group box shows "id. name" from the report's own group fields;
                            // the group combo itself is blanked.
                            GroupOfReportsCombTextBox.Text = SelectedReport.IdGroupOfReports.ToString() + ". " + SelectedReport.GroupOfReports;
                            // Only a Property of exactly "Chart" checks the chart box.
                            if (SelectedReport.Property == "Chart")
                            {
                                ShowAsChart.IsChecked = true;
                            }
                            else
                            {
                                ShowAsChart.IsChecked = false;
                            }
                            // Only a stored value of true checks integrated authentication.
                            if (SelectedReport.IntegratedWindowsAuthentication==true)
                            {
                                IntegratedWindowsAuthentication.IsChecked = true;
                            }
                            else
                            {
                                IntegratedWindowsAuthentication.IsChecked = false;
                            }
                            // ParametersListList is rebuilt for this report and is the list
                            // OpenReport binds from.
                            ParametersListList.Clear();
                            foreach (Parameter c in reportQuery.Parameters.Where(s => s.IDReport == IdReport).ToList())
                            {
                                // Each Parameter is a new object with fields copied from the
                                // queried one, so the grid's entries are separate objects from
                                // those the context tracks.
                                Parameter addingObject = new Parameter();
                                addingObject.idParameter = c.idParameter;
                                addingObject.IDReport = c.IDReport;
                                addingObject.ParameterName = c.ParameterName;
                                addingObject.ParameterType = c.ParameterType;
                                addingObject.BeforeOperator = c.BeforeOperator;
                                addingObject.ParameterColumn = c.ParameterColumn;
                                addingObject.InMidOperator = c.InMidOperator;
                                addingObject.ParameterValue = c.ParameterValue;
                                addingObject.AfterOperator = c.AfterOperator;
                                ParametersListList.Add(addingObject);
                            }

                            // Cleared first so the grid re-reads the list even if it was already
                            // bound to the same instance.
                            ParametersList.ItemsSource = null;
                            ParametersList.ItemsSource = ParametersListList;

                        }
                        catch (Exception ex)
                        {
                            // A missing report (Find returning null) or any load error ends up
                            // here with its message.
                            MessageBox.Show(ex.Message + "seems that we have issue ");

                        }

                    }
                    else
                    {
                        MessageBox.Show("Please select a report instead of a directory");
                    }
                }
                catch (Exception ex)
                {
                    // Reached when the kind digit cannot be parsed as a number.
                    MessageBox.Show("Please select report! " + ex.Message);
                }
            }
            else
            {
                MessageBox.Show("Please select report");
            }

        }

        //copy report
        private void CopyReport_Click(object sender, RoutedEventArgs e)
        {
            // With nothing selected the handler does nothing and shows no message.
            if (MIVOLIX_contentOfDirectory.SelectedValue != null)
            {
                // Only items whose kind digit is 1 are copied; directories get a message.
                if (Convert.ToInt64(MIVOLIX_contentOfDirectory.SelectedValue.ToString().Substring(0, 1)) == 1)//selected only REPORTS
                {

                    // The remaining characters after the kind digit are parsed as the report id.
                    Int64 selecteditemm = Convert.ToInt64(MIVOLIX_contentOfDirectory.SelectedValue.ToString().Substring(1, MIVOLIX_contentOfDirectory.SelectedValue.ToString().Length - 1));
                    ReportQueryEntities2 ReportQuerry1 = new ReportQueryEntities2();

                    //looking for reports in same directory
                    ReportsList original = ReportQuerry1.ReportsLists.Find(selecteditemm);
                    // The source id is saved before the entity is added and saved below, because
                    // the parameter loop selects by this id while giving each parameter
                    // original.Id.
                    int selIndex = original.Id;

                    //back up of report info
                    //first coping is the main report

                    ReportQuerry1.ReportsLists.Add(original);
                    // The entity from Find is passed to Add and saved on the same context. After
                    // this save, the code treats original.Id as the id of the copy.
                    ReportQuerry1.SaveChanges();
                    // The report list view is rebuilt from all reports and grouped by
                    // GroupOfReports, so the copy appears in the same group as its source.
                    var lstOfreportsPublic = new ListCollectionView(ReportQuerry1.ReportsLists.ToList());
                    lstOfreportsPublic.GroupDescriptions.Add(new PropertyGroupDescription("GroupOfReports"));
                    ReportList.ItemsSource = lstOfreportsPublic;


                    //second part - backup of paraametrs connected to this report
                    foreach (Parameter c in ReportQuerry1.Parameters.Where(s => s.IDReport == selIndex).ToList())
                    {
                        // Each parameter found under the source id is given original.Id and added
                        // back to the context. Each one is saved by its own SaveChanges call.
                        c.IDReport = original.Id;
                        ReportQuerry1.Parameters.Add(c);
                        ReportQuerry1.SaveChanges();

                    }
                    //finally recreating the list of directory - doit once again
                    unionDirRepListsInDirectory.Clear();
                    // The in-memory report list is refreshed from the database so the rebuilt
                    // listing includes the change.
                    ReportListInMemory = ReportQuerry1.ReportsLists.ToList();
                    // Directories go in first with key "2" plus Gid and kind 2, parented by
                    // GparentId. For example, directory 3 gets key "23".
                    foreach (MIVOLIX_Hierarchy node in MIVOLIX_Hierarchy_List)
                    {
                        unionDirRepListsInDirectory.Add(new UnionDirRepLists("2" + node.Gid.ToString(), 2, node.Gid, node.Gname, null, null, node.GparentId));
                    }

                    foreach (ReportsList r in ReportListInMemory)
                    {
                        // Reports follow with key "1" plus Id and kind 1, parented by
                        // IdGroupOfReports. The group id is narrowed to Int16, so a value above
                        // 32767 throws OverflowException.
                        unionDirRepListsInDirectory.Add(new UnionDirRepLists("1" + r.Id.ToString(), 1, r.Id, r.ReportName, r.Property, r.Description, Convert.ToInt16(r.IdGroupOfReports)));
                    }
                    // The listing shows only items whose parent is the copied report's group, so
                    // the view stays in that directory.
                    MIVOLIX_contentOfDirectory.ItemsSource = unionDirRepListsInDirectory.FindAll(delegate(UnionDirRepLists gNode)
                    {
                        return gNode.ParentID == original.IdGroupOfReports;                        
                    });

                    //don't change directory
                    currentSelectedDirectoryID = Convert.ToInt16(MIVOLIX_Hierarchy_List.First(gNode => gNode.Gid == original.IdGroupOfReports).GparentId);
                    // With the line above, the selected directory becomes the parent of the
                    // report's group and the displayed directory becomes the group itself. First
                    // throws if the group is not in MIVOLIX_Hierarchy_List.
                    currentDispayedDirectoryID = Convert.ToInt16(original.IdGroupOfReports);

                }
                else
                    MessageBox.Show("Please select a report instead of a directory");

            }
            

        }

        //delete report
        private void DeleteReport_Click(object sender, RoutedEventArgs e)
        {
            // With nothing selected only a message is shown.
            if (MIVOLIX_contentOfDirectory.SelectedValue != null)
            {
                // Any failure below, including an unparsable kind digit, a missing report or a
                // failed delete, is reported by the catch at the end.
                try
                {
                    if (Convert.ToInt64(MIVOLIX_contentOfDirectory.SelectedValue.ToString().Substring(0, 1)) == 1)//selected only REPORTS
                    {

                        // As in the other handlers, the id is the selected value without its first
                        // character.
                        Int64 selecteditemm = Convert.ToInt64(MIVOLIX_contentOfDirectory.SelectedValue.ToString().Substring(1, MIVOLIX_contentOfDirectory.SelectedValue.ToString().Length - 1));
                        ReportQueryEntities2 ReportQuerry1 = new ReportQueryEntities2();

                        //looking for reports in same directory
                        ReportsList original = ReportQuerry1.ReportsLists.Find(selecteditemm);
                        // The id is captured here so the two cleanup contexts below can select
                        // dependent rows by it.
                        int selIndex = original.Id;

                        //kill AttrAssign->its config files
                        using (ReportQueryEntities2 context = new ReportQueryEntities2())
                        {
                            // The report's layout configuration rows are removed through their own
                            // context, which is disposed after its single save.
                            foreach (AttribAssign obj in context.AttribAssigns.Where(s => s.IdReport == selIndex))
                            {
                                context.AttribAssigns.Remove(obj);
                            }
                            context.SaveChanges();
                        }

                        //kill Parameters connected to this report
                        using (ReportQueryEntities2 context = new ReportQueryEntities2())
                        {
                            // The report's parameters are removed the same way, and saved before
                            // the report row itself is removed.
                            foreach (Parameter obj in context.Parameters.Where(s => s.IDReport == selIndex))
                            {
                                context.Parameters.Remove(obj);
                            }
                            context.SaveChanges();
                        }

                        //second part - Delete of report 
                        ReportQuerry1.ReportsLists.Remove(original);
                        // The report row is deleted last, after its configuration and parameter
                        // rows have already been saved as removed.
                        ReportQuerry1.SaveChanges();

                        //update of interface
                        var lstOfreportsPublic = new ListCollectionView(ReportQuerry1.ReportsLists.ToList());
                        lstOfreportsPublic.GroupDescriptions.Add(new PropertyGroupDescription("GroupOfReports"));
                        ReportList.ItemsSource = lstOfreportsPublic;
                        // The listing is rebuilt with the same key scheme as in CopyReport_Click:
                        // "2" plus Gid for directories, "1" plus Id for reports.
                        ReportListInMemory = ReportQuerry1.ReportsLists.ToList();
                        unionDirRepListsInDirectory.Clear();
                        foreach (MIVOLIX_Hierarchy node in MIVOLIX_Hierarchy_List)
                        {
                            unionDirRepListsInDirectory.Add(new UnionDirRepLists("2" + node.Gid.ToString(), 2, node.Gid, node.Gname, null, null, node.GparentId));
                        }

                        foreach (ReportsList r in ReportListInMemory)
                        {
                            unionDirRepListsInDirectory.Add(new UnionDirRepLists("1" + r.Id.ToString(), 1, r.Id, r.ReportName, r.Property, r.Description, Convert.ToInt16(r.IdGroupOfReports)));
                        }
                        // original keeps its IdGroupOfReports after the delete, so the listing
                        // stays on the group the report was in.
                        MIVOLIX_contentOfDirectory.ItemsSource = unionDirRepListsInDirectory.FindAll(delegate(UnionDirRepLists gNode)
                        {
                            return gNode.ParentID == original.IdGroupOfReports;
                        });
                        // Keeps the directory navigation on the deleted report's group. First
                        // throws if that group is missing from MIVOLIX_Hierarchy_List, and the
                        // catch below shows the message.
                        currentSelectedDirectoryID = Convert.ToInt16(MIVOLIX_Hierarchy_List.First(gNode => gNode.Gid == original.IdGroupOfReports).GparentId);
                        currentDispayedDirectoryID = Convert.ToInt16(original.IdGroupOfReports);

                    }
                    else
                        MessageBox.Show("Please select a report instead of a directory");
                }
                catch (Exception ex)
                {
                    // The message text assumes a bad selection, but every exception from this
                    // handler lands here.
                    MessageBox.Show("Please select a report! " + ex.Message);
                }
            }
            else
            {
                // Reached only when nothing is selected in the listing.
                MessageBox.Show("Please select a report");
            }

        }
        #endregion
    }
}
