/*
 * Sets up the main window's starting state and handles report selection. The constructor reads the
 * directory table through the entity context, adding a root row if the table is empty. It builds a
 * tree of NodeViewModel nodes one level at a time, then loads every report and merges reports and
 * directories into one list with id prefixes, which feeds the directory-content view and the
 * report grid. Each loading stage has its own catch that shows a message and lets the window open
 * anyway. ShowReport_Click reads that prefix to load one report, and CreatePathGeometry builds one
 * pie-slice drawing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Data;
using System.Data.SqlClient;
using System.Data.Entity;
using System.Configuration;
using System.IO;
using System.Collections.ObjectModel;
using System.Windows.Controls.Primitives;


namespace Reports
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window, System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Flat list of every tree node built in the constructor; children are attached by looking
        /// up their parent's Id here, so the order of adding matters.
        /// </summary>
        private List<NodeViewModel> nodesList;
        /// <summary>
        /// Directories and reports in one list, told apart by a "2" or "1" prefix on their key,
        /// filtered by ParentID to fill the directory content view.
        /// </summary>
        public List<UnionDirRepLists> unionDirRepListsInDirectory;
        public List<ReportsList> ReportListInMemory;
        public TreeViewModel MyTreeModel;
        private DataTable _dt;
        private List<String> colNames;
        /// <summary>
        /// Detached copies of the selected report's parameters, bound to the ParametersList grid.
        /// </summary>
        private List<Parameter> ParametersListList;
        /// <summary>
        /// One object reused across selections; ShowReport_Click overwrites its main fields each
        /// time a report is opened.
        /// </summary>
        public ReportsList currentReport;


        //creation of hierarchial tree, connecting to Directories
        private List<MIVOLIX_Hierarchy> MIVOLIX_Hierarchy_List;

        public MainWindow()
        {
            // isInEditMode is set before any data is loaded, so it already holds when the controls
            // are created further down.
            isInEditMode = true;
            // Export writes code page 1254, which .NET serves only through this provider.
            System.Text.Encoding.RegisterProvider(System.Text.CodePagesEncodingProvider.Instance);
            nodesList = new List<NodeViewModel>();
            unionDirRepListsInDirectory = new List<UnionDirRepLists>();
            ReportListInMemory = new List<ReportsList>();

            _dt = new DataTable();
            colNames = new List<string>();
            ParametersListList = new List<Parameter>();


            currentReport = new ReportsList();
            MyTreeModel = new TreeViewModel();


            // Writes the name of the second entry in the configuration's connection-string
            // collection; the same index is shown in the ConnectionString box later.
            Console.WriteLine("connecton string ++++++++ " + ConfigurationManager.ConnectionStrings[1].Name);
            MIVOLIX_Hierarchy_List = new List<MIVOLIX_Hierarchy>();

            try
            {
                using (ReportQueryEntities2 _MIVOLIX_Hierarchy_context = new ReportQueryEntities2())
                {
                    // Count() asks the database for the row count before reading, so the
                    // empty-table branch below can seed a row first.
                    if (_MIVOLIX_Hierarchy_context.MIVOLIX_Hierarchy_List.Count() > 0)
                    {
                        foreach (MIVOLIX_Hierarchy_List _MIVOLIX_Hierarchy_List in _MIVOLIX_Hierarchy_context.MIVOLIX_Hierarchy_List)
                        {
                            // Each entity row becomes an in-memory MIVOLIX_Hierarchy with its ids
                            // converted to Int64, so the later DataTable joins compare like types.
                            MIVOLIX_Hierarchy_List.Add(new MIVOLIX_Hierarchy(Convert.ToInt64(_MIVOLIX_Hierarchy_List.Gid), _MIVOLIX_Hierarchy_List.Gname, Convert.ToInt64(_MIVOLIX_Hierarchy_List.GparentId)));
                        }
                    }
                    else
                    {
                        //redundant , but if for some reason table is empty... most probably an empty table will never happen to happen, this is just in case
                        MIVOLIX_Hierarchy_List guardList = new MIVOLIX_Hierarchy_List();
                        // GparentId 0 marks a top-level directory, so this seeded row becomes the
                        // single top node in the tree build below.
                        guardList.Gname = "root";
                        guardList.GparentId = 0;
                        guardList. PropertyInt= null;
                        guardList.PropertyString = null;
                        _MIVOLIX_Hierarchy_context.MIVOLIX_Hierarchy_List.Add(guardList);
                        // The table is read again after SaveChanges so the list holds the row as
                        // the database stored it, including its Gid.
                        _MIVOLIX_Hierarchy_context.SaveChanges();
                        foreach (MIVOLIX_Hierarchy_List _MIVOLIX_Hierarchy_List in _MIVOLIX_Hierarchy_context.MIVOLIX_Hierarchy_List)
                        {
                            MIVOLIX_Hierarchy_List.Add(new MIVOLIX_Hierarchy(Convert.ToInt64(_MIVOLIX_Hierarchy_List.Gid), _MIVOLIX_Hierarchy_List.Gname, Convert.ToInt64(_MIVOLIX_Hierarchy_List.GparentId)));
                        }
                    }
                }

                // An empty list skips the tree build entirely and only shows the message in the
                // else branch.
                if (MIVOLIX_Hierarchy_List.Count > 0)
                {
                    // moving the MIVOLIX_Hierarchy_List into DataTable
                    DataTable MIVOLIX_Hierarchy = new DataTable();
                    MIVOLIX_Hierarchy.Columns.Add("Gid", typeof(Int64));
                    MIVOLIX_Hierarchy.Columns.Add("Gname", typeof(String));
                    MIVOLIX_Hierarchy.Columns.Add("GparentId", typeof(Int64));
                    // MIVOLIX_Hierarchy holds every directory. MIVOLIX_Hierarchy_Points gets rows as
                    // each level is placed.
                    MIVOLIX_Hierarchy.Columns.Add("level", typeof(Int64));
                    // Copies every directory into the working table that the level-by-level join
                    // below scans on each pass.
                    foreach (MIVOLIX_Hierarchy _MIVOLIX_Hierarchy in MIVOLIX_Hierarchy_List)
                    {
                        DataRow nr = MIVOLIX_Hierarchy.NewRow();
                        nr["Gid"] = _MIVOLIX_Hierarchy.Gid;
                        nr["Gname"] = _MIVOLIX_Hierarchy.Gname;
                        nr["GparentId"] = _MIVOLIX_Hierarchy.GparentId;
                        // The level column here is only filled with 0. Levels are tracked in
                        // MIVOLIX_Hierarchy_Points.
                        nr["level"] = 0;
                        MIVOLIX_Hierarchy.Rows.Add(nr);
                    }

                    // first one is level 1
                    var firstLevel = MIVOLIX_Hierarchy_List.Where(itemsHier => itemsHier.GparentId == 0).Select(itemsHier => new { itemsHier.Gid, itemsHier.Gname, itemsHier.GparentId,level =1});

                    // now points
                    DataTable MIVOLIX_Hierarchy_Points = new DataTable();
                    MIVOLIX_Hierarchy_Points.Columns.Add("Gid", typeof(Int64));
                    MIVOLIX_Hierarchy_Points.Columns.Add("Gname", typeof(String));
                    MIVOLIX_Hierarchy_Points.Columns.Add("GparentId", typeof(Int64));
                    MIVOLIX_Hierarchy_Points.Columns.Add("GparentName", typeof(String));
                    MIVOLIX_Hierarchy_Points.Columns.Add("level", typeof(Int64));

                    // Each directory whose parent is 0 becomes a Points row at level 0 and an
                    // expanded node; later passes look for children of rows at level - 1.
                    foreach (var itemsFirstPoints in firstLevel)
                    {
                        DataRow firstRowToEnter = MIVOLIX_Hierarchy_Points.NewRow();
                        firstRowToEnter["Gid"] = itemsFirstPoints.Gid;
                        firstRowToEnter["Gname"] = itemsFirstPoints.Gname;
                        firstRowToEnter["GparentId"] = itemsFirstPoints.GparentId;
                        firstRowToEnter["GparentName"] = "-";   // we do not need the value, since it's on level 1 so its a top directory
                        firstRowToEnter["level"] = 0;           //(in the MIVOLIX_Hierarchy table, root is level 0. So here, level 0 for root level)
                        MIVOLIX_Hierarchy_Points.Rows.Add(firstRowToEnter);

                        nodesList.Add(new NodeViewModel()
                        {
                            Id = itemsFirstPoints.Gid,
                            Name = itemsFirstPoints.Gname,
                            Edit = false,
                            Expand = true, // this is true so treeview will open all directories from the top!
                            Children = new ObservableCollection<NodeViewModel>()
                        });
                    }
                    // Only the last top-level node becomes the tree's single root item; with one
                    // row of GparentId 0 that is the root. When no row has GparentId 0, Last()
                    // throws and the outer catch shows its configuration message.
                    MyTreeModel.Items = new ObservableCollection<NodeViewModel>() { nodesList.Last() };

                    // Starts at 0 so the first pass raises it to 1 and looks for children of the
                    // level-0 rows.
                    long level = 0;

                    long networkWhile = 0;  // just checker for the while cycle: white there was some data at the last level-if yes- dont stop,continue.
                    do
                    {
                        level++;
                        // Counts this pass's children before any are added. The loop stops after
                        // the first pass that finds none. Example: root Gid 1 (parent 0), A Gid 2
                        // (parent 1), B Gid 3 (parent 2). Pass 1 finds A, pass 2 finds B, pass 3
                        // finds nothing and ends the loop.
                        networkWhile = (from itemsInputDT in MIVOLIX_Hierarchy.AsEnumerable()
                                        join itemSub in MIVOLIX_Hierarchy_Points.AsEnumerable() on itemsInputDT.Field<Int64>("GparentId") equals itemSub.Field<Int64>("Gid")
                                        where itemSub.Field<Int64>("level") == level - 1
                                        select new
                                        {
                                            Gid = itemsInputDT.Field<Int64>("Gid"),
                                            Gname = itemsInputDT.Field<String>("Gname"),
                                            GparentId = itemsInputDT.Field<Int64>("GparentId"),
                                            GparentName = itemSub.Field<String>("Gname"),
                                            level = level
                                        }).Count();
                        // Same join as the count above, now enumerated to add rows. Rows added
                        // here carry the current level, so the level - 1 filter does not pick them
                        // up in this pass.
                        foreach (var item in (from itemsInputDT in MIVOLIX_Hierarchy.AsEnumerable()
                                              join itemSub in MIVOLIX_Hierarchy_Points.AsEnumerable() on itemsInputDT.Field<Int64>("GparentId") equals itemSub.Field<Int64>("Gid")
                                              where itemSub.Field<Int64>("level") == level - 1
                                              select new
                                              {
                                                  Gid = itemsInputDT.Field<Int64>("Gid"),
                                                  Gname = itemsInputDT.Field<String>("Gname"),
                                                  GparentId = itemsInputDT.Field<Int64>("GparentId"),
                                                  GparentName = itemSub.Field<String>("Gname"),
                                                  level = level

                                              }))
                        {
                            DataRow rowToEnter = MIVOLIX_Hierarchy_Points.NewRow();
                            rowToEnter["Gid"] = item.Gid;
                            rowToEnter["Gname"] = item.Gname;
                            rowToEnter["GparentId"] = item.GparentId;
                            rowToEnter["GparentName"] = item.GparentName;
                            rowToEnter["level"] = item.level;
                            MIVOLIX_Hierarchy_Points.Rows.Add(rowToEnter);

                            // Child nodes start collapsed; only the top-level nodes are created
                            // with Expand true.
                            nodesList.Add(new NodeViewModel()
                            {
                                Id = item.Gid,
                                Name = item.Gname,
                                Edit = false,
                                Expand = false,
                                Children = new ObservableCollection<NodeViewModel>()
                            });
                            // The node just added is always nodesList.Last(), and its parent was
                            // placed in an earlier pass, so Find has a node to return.
                            nodesList.Find(x => x.Id == item.GparentId).Children.Add(nodesList.Last()); //we dont need to add all of them, FIND finds fitst matching.

                        }
                        
                    } while (networkWhile > 0); //if there is another level,cycle last for it. 
                }
                else
                {
                    MessageBox.Show("List of Direcitory is empty");
                }
            }
            catch (Exception ex)
            {
                // Any failure from loading to tree building lands here. The window still calls
                // InitializeComponent below, so it opens with an empty tree.
                MessageBox.Show(ex.Message + "Check if you have correctly modified the <Reports.exe> config file: Check if you have correctly typed the MsSQL server/instance name, Login and Password, check if you have the acces and appropriate permissions to the MS SQL server.  ( configuration  is described in the instruction of installation) !");
            }

            // Named controls exist only after this call, which is why all control access comes
            // after the data loading above.
            InitializeComponent();

            // Shows the same second connection-string entry whose name was logged at the start.
            ConnectionString.Text = ConfigurationManager.ConnectionStrings[1].ConnectionString;

            //this part is building the gui for the drirectory tree
            MIVOLIX_catalogHierarchy.ItemsSource = MyTreeModel.Items;

            // These panels stay hidden until a report is selected; ShowReport_Click makes the
            // chart panels visible as needed.
            ListofParameters.Visibility = Visibility.Hidden;

            ReportProperties.Visibility = Visibility.Hidden;
            ParameterProperties.Visibility = Visibility.Hidden;
            ChartProperties.Visibility = Visibility.Hidden;
            Chart1.Visibility = Visibility.Hidden;
            PieChart.Visibility = Visibility.Hidden;
             GroupingOfReports.Visibility = Visibility.Hidden;
            ListofReports.Visibility = Visibility.Hidden;

            // here we actually load DB in memory
            try
            {
                // A new context, separate from the one disposed above, is used for the report
                // queries and the grids' sources.
                ReportQueryEntities2 _context2 = new ReportQueryEntities2();

                ReportListInMemory = _context2.ReportsLists.ToList();           //used for ListofREports and more

                //note: when id is the same, we need to differentiate, so we use a prefix: 2 for directories or 1 for reports
                foreach (MIVOLIX_Hierarchy _MIVOLIX_Hierarchy_List in MIVOLIX_Hierarchy_List)
                {
                    // The prefix keeps directory and report keys apart when their ids match:
                    // directory Gid 15 gives "215", report Id 15 gives "115".
                    unionDirRepListsInDirectory.Add(new UnionDirRepLists("2"+_MIVOLIX_Hierarchy_List.Gid.ToString(), 2,_MIVOLIX_Hierarchy_List.Gid,_MIVOLIX_Hierarchy_List.Gname,null,null,_MIVOLIX_Hierarchy_List.GparentId ));
                }
                foreach (ReportsList _ReportsList in ReportListInMemory.ToList())
                {
                    // A report's parent is its IdGroupOfReports converted with Convert.ToInt16. A
                    // value above 32767 throws OverflowException, which the catch below reports.
                    unionDirRepListsInDirectory.Add(new UnionDirRepLists("1"+_ReportsList.Id.ToString(),1,_ReportsList.Id,_ReportsList.ReportName,_ReportsList.Property,_ReportsList.Description,Convert.ToInt16(_ReportsList.IdGroupOfReports)));
                }

                // this part is building the gui for the Content of Drirectory(Directory and Reports)


                MIVOLIX_contentOfDirectory.ItemsSource = unionDirRepListsInDirectory.FindAll(gNode => gNode.ParentID == 1);
                // The content view starts on directory id 1, and both current-directory fields are
                // set to match it.
                currentSelectedDirectoryID = 1;
                currentDispayedDirectoryID = 1;


                //the most important, here we enhance the data from DB. so we give back a visual of all , and name of the directory
                var _ReportListInMemoryEnhance =
                    from cL in _context2.ReportsLists
                    join GHL in _context2.MIVOLIX_Hierarchy_List 
                   on cL.IdGroupOfReports equals GHL.Gid
                   into a
                   from  b in a.DefaultIfEmpty()
                    select new
                    {
                         // Left join: a report whose IdGroupOfReports matches no directory still
                         // appears, with IdDirectory 0 and DirectoryName "-".
                         Id = cL.Id,
                         ReportName = cL.ReportName,
                         Description = cL.Description,
                        Property = cL.Property,
                        IdGroupOfReports = cL.IdGroupOfReports,
                        IdDirectory = b == null ? 0 : b.Gid,
                        DirectoryName = b == null ? "-" : b.Gname,
                    }
                 ;
                // ToList runs the joined query against the database and binds the resulting
                // anonymous objects to the report grid.
                ReportList.ItemsSource = _ReportListInMemoryEnhance.ToList();
                // Binds the directory entities straight from the context for the groups list.
                GroupsOfReportsList.ItemsSource = _context2.MIVOLIX_Hierarchy_List.ToList();

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + "Check if there is a <ReportQuery> database on the MS SQL server( typed in the <Reports.exe> config file)   and that you have access to it  ");
            }

        }

        /// <summary>
        /// Three collections, each null until assigned elsewhere.
        /// </summary>
        public PointCollection[] DataPoints = new PointCollection[3];
        /// <summary>
        /// Palette of 42 brushes. Brown, Coral, DeepPink and Firebrick each appear twice, so two
        /// different indexes can give the same colour.
        /// </summary>
        public Brush[] DataBrushes = { Brushes.Blue, Brushes.Red, Brushes.Green, Brushes.Orange, Brushes.BlueViolet, Brushes.Brown, Brushes.DarkBlue, Brushes.DeepPink, Brushes.DarkCyan, Brushes.DarkGreen, Brushes.Azure, Brushes.DarkTurquoise, Brushes.Aqua, Brushes.Coral, Brushes.CornflowerBlue, Brushes.Cornsilk, Brushes.Crimson, Brushes.Yellow, Brushes.DarkGoldenrod, Brushes.DarkMagenta, Brushes.DarkOliveGreen, Brushes.DarkOrchid, Brushes.DarkSalmon, Brushes.DarkSlateGray, Brushes.Firebrick, Brushes.YellowGreen, Brushes.Tomato, Brushes.Thistle, Brushes.AliceBlue, Brushes.Aquamarine, Brushes.Beige, Brushes.Bisque, Brushes.BlanchedAlmond, Brushes.Brown, Brushes.BurlyWood, Brushes.CadetBlue, Brushes.Chartreuse, Brushes.Coral, Brushes.DarkSeaGreen, Brushes.DeepPink, Brushes.DeepSkyBlue, Brushes.Firebrick };

        /// <summary>
        /// Builds one pie wedge. The figure starts at the window's centre, moves to startPoint with
        /// a line segment created with isStroked false, then arcs clockwise to arcPoint on an
        /// ellipse whose radii are half the window's Width and Height. Filling closes the open
        /// figure back to the centre, so the brush paints a wedge. isLargeArc should be true when
        /// the slice sweeps more than 180 degrees.
        /// </summary>
        private GeometryDrawing CreatePathGeometry(Brush brush, Point startPoint, Point arcPoint, bool isLargeArc)
        {
            Point myMiddlePoint = new Point(this.Width / 2, this.Height / 2);
            GeometryDrawing pathDrawing = new GeometryDrawing { Brush = brush };
            PathGeometry pathGeometry = new PathGeometry();
            PathFigure myPathFigure = new PathFigure { StartPoint = myMiddlePoint };
            LineSegment lineSegment = new LineSegment(startPoint, false);

            ArcSegment arcSegment = new ArcSegment
            { 
                SweepDirection = SweepDirection.Clockwise,
                Size = new Size(this.Width / 2, this.Height / 2),
                Point = arcPoint,
                IsLargeArc = isLargeArc
            };
            // The geometry is assigned before its figures are added; it is the same object, so the
            // drawing sees the segments added after.
            pathDrawing.Geometry = pathGeometry;
            pathGeometry.Figures.Add(myPathFigure);
            myPathFigure.Segments.Add(lineSegment);
            myPathFigure.Segments.Add(arcSegment);
            return pathDrawing;
        }
        private ObservableCollection<CheckedListItem> filtersItems = new ObservableCollection<CheckedListItem>();
        private List<tempFilters> tempFiltersList = new List<tempFilters>();
        public List<CheckedListItem> SubtotalsAttribut = new List<CheckedListItem>();
        private void ShowReport_Click(object sender, RoutedEventArgs e)
        {
            // Parameter editing buttons stay off while a report is being shown; only OpenReport1
            // is enabled.
            NewParameter.IsEnabled = false;
            EditSelected.IsEnabled = false;
            DeleteSelected.IsEnabled = false;
            OpenReport1.IsEnabled = true;

            if (MIVOLIX_contentOfDirectory.SelectedValue != null)
            {
                try
                {
                    // The first character of the selected key is the type prefix: "1" is a report
                    // and "2" is a directory. An empty key makes Substring throw, and the outer
                    // catch asks for a report.
                    if(Convert.ToInt64(MIVOLIX_contentOfDirectory.SelectedValue.ToString().Substring(0,1))==1)  //1 for reports, 2 for directories
                    {
                        try
                        {
                            Mouse.OverrideCursor = Cursors.Wait;
                            //EF--------------------------
                            ReportQueryEntities2 _context = new ReportQueryEntities2();
                            // The rest of the key after the prefix is the report id, so "115"
                            // loads report 15.
                            long intForDocument = Convert.ToInt64(MIVOLIX_contentOfDirectory.SelectedValue.ToString().Substring(1, MIVOLIX_contentOfDirectory.SelectedValue.ToString().Length-1));
                            // Find returns null for an unknown id, and the next line then throws
                            // into the inner catch, which resets the cursor.
                            var _currentReport = _context.ReportsLists.Find(intForDocument);

                            ReportIDTxtBox.Text = _currentReport.Id.ToString();
                            ReportNameTxtBox.Text = _currentReport.ReportName;
                            ReportDescriptionTxtBox.Text = _currentReport.Description;
                            ReportQueryTxtBox.Text = _currentReport.DataSet;
                            ReportServerTxtBox.Text = _currentReport.Server;
                            ReportDatabaseTxtBox.Text = _currentReport.Database;
                            ReportUserTxtBox.Text = _currentReport.User;
                            ReportPassswordTxtBox.Password = _currentReport.Password;
                            // Any value other than true leaves the checkbox unchecked.
                            if (_currentReport.IntegratedWindowsAuthentication == true)
                            {
                                IntegratedWindowsAuthentication.IsChecked = true;
                            }
                            else
                            {
                                IntegratedWindowsAuthentication.IsChecked = false;
                            }

                            // Only these eight fields are copied; the other properties of
                            // currentReport keep what they held before.
                            currentReport.Id = _currentReport.Id;
                            currentReport.ReportName = _currentReport.ReportName; 
                            currentReport.Description = _currentReport.Description; 
                            currentReport.DataSet = _currentReport.DataSet; 
                            currentReport.Server = _currentReport.Server; 
                            currentReport.Database = _currentReport.Database; 
                            currentReport.User = _currentReport.User; 
                            currentReport.Password = _currentReport.Password;

                            if (_currentReport.Property == "Chart")
                            {
                                ChartProperties.Visibility = Visibility.Visible;
                                // An attribution row with IdAttribution 2 records the chart type.
                                // Without one, the plain chart tab is shown; with one that is not
                                // "Pie chart", neither chart tab is made visible here.
                                if (_context.AttribAssigns.Count(c => c.IdReport == _currentReport.Id && c.IdAttribution==2) != 0)
                                {
                                    //what kind of chart. but we have to justify if the report chart exists... maybe there is no chart for it
                                    if (_context.AttribAssigns.First(c => c.IdReport == _currentReport.Id && c.IdAttribution == 2).TypeOfChart == "Pie chart")
                                    {
                                        PieChart.Visibility = Visibility.Visible;
                                        PieChart.IsSelected = true;
                                    }                                 
                                }
                                else
                                {
                                    Chart1.Visibility = Visibility.Visible;
                                    Chart1.IsSelected = true;
                                }
                                // Selected after the PieChart or Chart1 selection above, so this
                                // is the last selection made on the chart path.
                                ChartProperties.IsSelected = true;
                            }
                            else
                            {
                                ReportDisplay.IsSelected = true;
                            }

                            // Cleared first so parameters from the previously opened report don't
                            // carry over.
                            ParametersListList.Clear();
                            // A report without parameters is opened at once; one with parameters
                            // shows the parameter list first for the user to fill in.
                            if (_context.Parameters.Where(s => s.IDReport == currentReport.Id).ToList().Count() == 0)
                            {
                                OpenReport(); // we need to fill directly so the report is ok,when we open it.

                            }
                            else
                            {

                                ListofParameters.IsSelected = true;

                                foreach (Parameter _parameters in _context.Parameters.Where(s => s.IDReport == currentReport.Id).ToList())
                                {
                                    // Each parameter is copied into a new object, so edits in the
                                    // grid change these copies and not the entities the context
                                    // tracks.
                                    Parameter Parameter = new Parameter();
                                    Parameter.idParameter = _parameters.idParameter;
                                    Parameter.IDReport = _parameters.IDReport;
                                    Parameter.ParameterType = _parameters.ParameterType;
                                    Parameter.BeforeOperator = _parameters.BeforeOperator;
                                    Parameter.ParameterColumn = _parameters.ParameterColumn;
                                    Parameter.InMidOperator = _parameters.InMidOperator;
                                    Parameter.ParameterName = _parameters.ParameterName;
                                    Parameter.ParameterValue = _parameters.ParameterValue;
                                    Parameter.AfterOperator = _parameters.AfterOperator;
                                    ParametersListList.Add(Parameter);
                                }
                                // A List raises no change events, so the source is set to null and
                                // back to make the grid read the refilled list.
                                ParametersList.ItemsSource = null;
                                ParametersList.ItemsSource = ParametersListList;
                            }
                            // The wait cursor is reset on both the success and the error path;
                            // otherwise it would stay on after this handler.
                            Mouse.OverrideCursor = null;
                        }
                        catch (Exception ex)
                        {
                            Mouse.OverrideCursor = null;
                            MessageBox.Show(ex.Message + "  issue");
                        }
                    }
                    else
                    {
                        MessageBox.Show("Please select a report instead of a directory");
                    }

                }
                catch (Exception ex)
                {
                    MessageBox.Show("Please select report! " + ex.Message);
                }
            }

            else
            {
                MessageBox.Show("Please select report");
            }

        }

        /// <summary>
        /// Opens the current report with whatever parameter values are set, then switches to the
        /// report display tab.
        /// </summary>
        private void OpenReport_Click(object sender, RoutedEventArgs e)
        {
            OpenReport();
            ReportDisplay.IsSelected = true;
        }
    }
}
