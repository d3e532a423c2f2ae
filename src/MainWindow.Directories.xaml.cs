/*
 * Handles the folder tree and the report list of the main window: deleting, copying, cutting and
 * pasting folders, renaming them in place, moving between folders, and copying reports into a
 * folder. Folder edits touch up to three copies of the hierarchy: the in-memory
 * MIVOLIX_Hierarchy_List, the nodesList view models behind the tree, and the
 * MIVOLIX_Hierarchy_List table reached through a new ReportQueryEntities2 context for each
 * operation. Delete and copy walk a subtree one level at a time with DataTable joins. Copy and Cut
 * only record IdDirectoryToCopy and IfCut, and PasteDirectory_Click acts on them and then resets
 * both. Navigation keeps currentDispayedDirectoryID and currentSelectedDirectoryID, the displayed
 * folder's parent, and report paste reads the displayed one.
 */
namespace Reports
{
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
    using System.Collections.ObjectModel;
    using System.Windows.Media.Animation;
    using System.Xml.Serialization;
    using System.IO;
    
    
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Deletes the selected folder and every folder below it from the database, then calls
        /// RefreshTree. The subtree is collected from the in-memory MIVOLIX_Hierarchy_List, not
        /// from the database.
        /// </summary>
        private void DeleteDirectory_Click(object sender, RoutedEventArgs e)
        {
            if (MIVOLIX_catalogHierarchy.SelectedValue != null)
            {
                // SelectedValue holds the Gid of the selected tree node, and the other handlers in
                // this class read it the same way.
                Int64 IdDirectoryToDelete = Convert.ToInt64(MIVOLIX_catalogHierarchy.SelectedValue);
     
                // tree is a flat copy of the whole hierarchy, one row per folder, which the level
                // loop joins against to find children by GparentId.
                var tree = new DataTable();

                tree.Columns.Add("Gid", typeof(Int64));
                tree.Columns.Add("Gname", typeof(string));
                tree.Columns.Add("GparentId", typeof(Int64));
                tree.Columns.Add("level", typeof(Int64));
                // Add in some data
                foreach (var itemsHier in MIVOLIX_Hierarchy_List)
                {
                    DataRow destRow = tree.NewRow();
                    destRow["Gid"] = itemsHier.Gid;
                    destRow["Gname"] = itemsHier.Gname;
                    destRow["GparentId"] = itemsHier.GparentId;
                    destRow["level"] = 0;
                    tree.Rows.Add(destRow);
                }
                // Picks the selected folder itself, one result per list entry with that Gid, and
                // it becomes level 0 of the walk.
                var selection = from itemsHier in MIVOLIX_Hierarchy_List
                                where itemsHier.Gid == IdDirectoryToDelete
                                select new { Gid = itemsHier.Gid, Name = itemsHier.Gname, parent = itemsHier.GparentId, level = 1 };



                // outputdt collects the subtree found so far, each row tagged with its depth below
                // the selected folder, so each pass joins only the newest level.
                var outputdt = new DataTable();

                outputdt.Columns.Add("Gid", typeof(Int64));
                outputdt.Columns.Add("Gname", typeof(string));
                outputdt.Columns.Add("GparentId", typeof(Int64));
                outputdt.Columns.Add("GparentName", typeof(string));
                outputdt.Columns.Add("level", typeof(Int64));


                List<MIVOLIX_Hierarchy> ListItemsToDelete = new List<MIVOLIX_Hierarchy>();
                // Build your output table
                foreach (var item in selection)
                {
                    // The selected folder goes first into the delete list; its parent field is set
                    // to IdDirectoryToDelete, but only Gid is read when deleting.
                    ListItemsToDelete.Add(new MIVOLIX_Hierarchy(item.Gid, item.Name, IdDirectoryToDelete));
                    DataRow destRow = outputdt.NewRow();
                    destRow["Gid"] = item.Gid;
                    destRow["Gname"] = item.Name;
                    destRow["GparentId"] = item.parent;
                    destRow["GparentName"] = "-";
                    destRow["level"] = 0;

                    outputdt.Rows.Add(destRow);
                }
                // Breadth-first walk: pass n finds every folder in tree whose GparentId equals a
                // Gid stored in outputdt at level n-1 and adds it at level n. Example: deleting 5
                // with child 8 and grandchild 12, pass 1 adds 8 at level 1, pass 2 adds 12 at
                // level 2, pass 3 finds nothing and the loop ends. The loop stops only on an empty
                // pass, so the GparentId links must not form a cycle.
                long level = 0;
                long hasrows = 0;
                do
                {
                    level = level + 1;
                    var children = from itemsInputDT in tree.AsEnumerable()
                            join itemSub in outputdt.AsEnumerable()
                            on itemsInputDT.Field<Int64>("GparentId")
                            equals itemSub.Field<Int64>("Gid")
                            where itemSub.Field<Int64>("level") ==
                            level - 1
                            select new
                            {
                                Gid = itemsInputDT.Field<Int64>("Gid"),
                                Name = itemsInputDT.Field<string>("Gname"),

                                GparentId = itemsInputDT.Field<Int64>("GparentId"),
                                parentname = itemSub.Field<string>("Gname"),
                                level = level
                            };
                    // children is a lazy query that Count and the foreach each run; rows added
                    // inside the foreach carry the current level rather than level - 1, so this
                    // pass never joins against them.
                    hasrows = children.Count();

                    foreach (var x in children)
                    {
                        Console.WriteLine("usun" + x.Name);
                        ListItemsToDelete.Add(new MIVOLIX_Hierarchy(x.Gid, x.Name, x.GparentId));

                        DataRow destRow = outputdt.NewRow();
                        destRow["Gid"] = x.Gid;
                        destRow["Gname"] = x.Name;
                        destRow["GparentId"] = x.GparentId;
                        destRow["GparentName"] = x.parentname;
                        destRow["level"] = x.level;

                        outputdt.Rows.Add(destRow);

                        // nodesList must hold a node for each child Gid, otherwise Find returns
                        // null and reading Name throws.
                        System.Console.WriteLine("do usunieca 01-09-2018 " + nodesList.Find(gNode => gNode.Id == x.Gid).Name);

                    }
                } while (hasrows > 0);

                // Each Gid is looked up again in a new context and removed only if the row exists,
                // so Gids already gone are skipped; all removals are written by one SaveChanges.
                using (var context = new ReportQueryEntities2())
                {
                    foreach (MIVOLIX_Hierarchy items in ListItemsToDelete)
                    {
                        if (context.MIVOLIX_Hierarchy_List.Find(items.Gid) != null)
                        {
                            context.MIVOLIX_Hierarchy_List.Remove(context.MIVOLIX_Hierarchy_List.Find(items.Gid));
                        }
                    }
                    context.SaveChanges();
                }
                RefreshTree();
            }
            else
            {
                System.Windows.MessageBox.Show("Please select the node first!");
            }

            
        }

        /// <summary>
        /// Only records the folder to copy and clears IfCut; nothing is copied until
        /// PasteDirectory_Click runs. The paste button's foreground turns black once something is
        /// recorded.
        /// </summary>
        private void CopyDirectory_Click(object sender, RoutedEventArgs e)
        {
            if (MIVOLIX_catalogHierarchy.SelectedValue != null)
            {
                IdDirectoryToCopy = Convert.ToInt64(MIVOLIX_catalogHierarchy.SelectedValue);
                IfCut = false;
                PasteDirectory.Foreground = System.Windows.Media.Brushes.Black;
            }
            else
            {
                System.Windows.MessageBox.Show("Please select the node first!");
            }
        }

        /// <summary>
        /// Pastes the folder recorded by Copy or Cut under the selected folder. A cut moves the
        /// folder by changing its GparentId; a copy duplicates the whole subtree under new Gids.
        /// </summary>
        private void PasteDirectory_Click(object sender, RoutedEventArgs e)
        {
            if (MIVOLIX_catalogHierarchy.SelectedValue != null)
            {
                PasteReport.Foreground = System.Windows.Media.Brushes.Gray;
                Int64 ID = Convert.ToInt64(MIVOLIX_catalogHierarchy.SelectedValue);

                if (IfCut)
                {
                    // Move: the parent changes in memory and then in the database; Find throws if
                    // IdDirectoryToCopy is not in the list. The database column takes an Int32, so
                    // Convert.ToInt32 throws OverflowException for a target Id above
                    // Int32.MaxValue.
                    this.MIVOLIX_Hierarchy_List.Find(gNode => gNode.Gid == IdDirectoryToCopy).GparentId = ID;

                    using (var context = new ReportQueryEntities2())
                    {
                        context.MIVOLIX_Hierarchy_List.Find(IdDirectoryToCopy).GparentId = Convert.ToInt32(ID);
                        context.SaveChanges();
                    }
                    RefreshTree();
                }
                else
                {
                    // The same level-by-level walk as in DeleteDirectory_Click, with two more
                    // columns: NewGid is the Gid given to the copy of that row and NewGparentId
                    // the copy's parent, so each child can be hung under its parent's copy.
                    var tree = new DataTable();

                    tree.Columns.Add("Gid", typeof(Int64));
                    tree.Columns.Add("Gname", typeof(string));
                    tree.Columns.Add("GparentId", typeof(Int64));
                    tree.Columns.Add("level", typeof(Int64));
                    // Add in some data
                    foreach (var itemsHier in MIVOLIX_Hierarchy_List)
                    {
                        DataRow destRow = tree.NewRow();
                        destRow["Gid"] = itemsHier.Gid;
                        destRow["Gname"] = itemsHier.Gname;
                        destRow["GparentId"] = itemsHier.GparentId;
                        destRow["level"] = 0;
                        tree.Rows.Add(destRow);
                    }
                    var selection = from itemsHier in MIVOLIX_Hierarchy_List
                                    where itemsHier.Gid == IdDirectoryToCopy
                                    select new { Gid = itemsHier.Gid, Name = itemsHier.Gname, parent = itemsHier.GparentId, level = 1 };



                    var outputdt = new DataTable();

                    outputdt.Columns.Add("Gid", typeof(Int64));
                    outputdt.Columns.Add("Gname", typeof(string));
                    outputdt.Columns.Add("GparentId", typeof(Int64));
                    outputdt.Columns.Add("GparentName", typeof(string));
                    outputdt.Columns.Add("level", typeof(Int64));
                    outputdt.Columns.Add("NewGid", typeof(Int64));
                    outputdt.Columns.Add("NewGparentId", typeof(Int64));

                    List<MIVOLIX_Hierarchy> ListItemsToCopy = new List<MIVOLIX_Hierarchy>();
                    // Build your output table
                    foreach (var item in selection)
                    {
                        // The new Id is one above the current maximum in memory, so it assumes
                        // MIVOLIX_Hierarchy_List holds every Id in use.
                        Int64 tempGid = this.MIVOLIX_Hierarchy_List.Max(z => z.Gid) + 1;

                        // The copy of the root is placed under ID, the folder selected as the
                        // paste target.
                        ListItemsToCopy.Add(new MIVOLIX_Hierarchy(tempGid, item.Name, ID));
                        DataRow destRow = outputdt.NewRow();
                        destRow["Gid"] = item.Gid;
                        destRow["Gname"] = item.Name;
                        destRow["GparentId"] = item.parent;
                        destRow["GparentName"] = "-";
                        destRow["level"] = 0;
                        destRow["NewGid"] = tempGid;
                        destRow["NewGparentId"] = ID;
                        outputdt.Rows.Add(destRow);

                        // A view model for the copy is added to nodesList and attached to the
                        // target node's Children; nodesList.Last() is the node just added. The
                        // root copy is expanded, while copies made in the loop below are not.
                        nodesList.Add(new NodeViewModel
                        {
                            Id = tempGid,
                            Name = item.Name,
                            Edit = false,
                            Expand = true,
                            Children = new ObservableCollection<NodeViewModel>()
                        });
                        nodesList.Find(gNode => gNode.Id == ID).Children.Add(nodesList.Last());
                        System.Console.WriteLine("listNode " + item.Name);

                    }
                    // Each pass joins the original tree to the previous level's rows and takes
                    // that parent row's NewGid as the new parent, so the copied structure mirrors
                    // the original.
                    long level = 0;
                    long hasrows = 0;
                    do
                    {
                        level = level + 1;


                        var children = from itemsInputDT in tree.AsEnumerable()
                                join itemSub in outputdt.AsEnumerable()
                                on itemsInputDT.Field<Int64>("GparentId")
                                equals itemSub.Field<Int64>("Gid")
                                where itemSub.Field<Int64>("level") ==
                                level - 1
                                select new
                                {
                                    Gid = itemsInputDT.Field<Int64>("Gid"),
                                    Name = itemsInputDT.Field<string>("Gname"),

                                    GparentId = itemsInputDT.Field<Int64>("GparentId"),
                                    parentname = itemSub.Field<string>("Gname"),
                                    level = level,
                                    NewGparentId = itemSub.Field<Int64>("NewGid")
                                };
                        hasrows = children.Count();

                        foreach (var x in children)
                        {
                            // New Gids continue from the largest one in ListItemsToCopy, which
                            // starts with the root copy. Example: with 40 as the largest in-memory
                            // Gid, the root copy gets 41 and its descendants get 42, 43 and so on
                            // in walk order.
                            Int64 tempGid = ListItemsToCopy.Max(g => g.Gid) + 1;
                            ListItemsToCopy.Add(new MIVOLIX_Hierarchy(tempGid, x.Name, Convert.ToInt64(x.NewGparentId)));

                            DataRow destRow = outputdt.NewRow();
                            destRow["Gid"] = x.Gid;
                            destRow["Gname"] = x.Name;
                            destRow["GparentId"] = x.GparentId;
                            destRow["GparentName"] = x.parentname;
                            destRow["level"] = x.level;
                            destRow["NewGid"] = tempGid;
                            destRow["NewGparentId"] = Convert.ToInt64(x.NewGparentId);
                            outputdt.Rows.Add(destRow);

                            nodesList.Add(new NodeViewModel
                            {
                                Id = tempGid,
                                Name = x.Name,
                                Edit = false,
                                Expand = false,
                                Children = new ObservableCollection<NodeViewModel>()
                            });
                            // The parent's copy is found by NewGparentId; it was added to
                            // nodesList either as the root copy or in an earlier pass.
                            nodesList.Find(gNode => gNode.Id == x.NewGparentId).Children.Add(nodesList.Last());
                            System.Console.WriteLine("listNode " + x.Name);
                        }
                    } while (hasrows > 0);

                    // The copies join the in-memory list, so a later copy's Max over
                    // MIVOLIX_Hierarchy_List starts above them.
                    this.MIVOLIX_Hierarchy_List.AddRange(ListItemsToCopy);

                    // The rows are inserted with the Gids chosen above, PropertyInt and
                    // PropertyString are left empty, and all inserts are saved together.
                    using (var context = new ReportQueryEntities2())
                    {
                        foreach (MIVOLIX_Hierarchy items in ListItemsToCopy)
                        {
                            MIVOLIX_Hierarchy_List Hierarchylist = new MIVOLIX_Hierarchy_List
                            {
                                Gid = Convert.ToInt32(items.Gid),
                                Gname = items.Gname,
                                GparentId = Convert.ToInt32(items.GparentId),
                                PropertyInt = default(int?),
                                PropertyString = null,
                            };
                            context.MIVOLIX_Hierarchy_List.Add(Hierarchylist);
                        }
                        context.SaveChanges();
                    }
                }

                // Both paste paths end here: the contents pane is rebuilt, IfCut is cleared and
                // IdDirectoryToCopy is set to a fixed Id.
                RefreshContentOfDirectory();
                MIVOLIX_contentOfDirectory.UpdateLayout();
                IfCut = false;
                IdDirectoryToCopy = 9999;
            }
            else
            {
                System.Windows.MessageBox.Show("Please select the node first!");
            }
        }

        /// <summary>
        /// Like CopyDirectory_Click but sets IfCut, so the paste moves the folder instead of
        /// duplicating it.
        /// </summary>
        private void CutDirectory_Click(object sender, RoutedEventArgs e)
        {
            if (MIVOLIX_catalogHierarchy.SelectedValue != null)
            {
                IdDirectoryToCopy = Convert.ToInt64(MIVOLIX_catalogHierarchy.SelectedValue);
                IfCut = true;
                PasteDirectory.Foreground = System.Windows.Media.Brushes.Black;
            }
            else
            {
                System.Windows.MessageBox.Show("Please select the node first!");
            }
        }

        /// <summary>
        /// Runs when the in-place rename box is shown or hidden; when it is shown it takes focus
        /// and keeps its current text in oldText so that Escape can restore it.
        /// </summary>
        private void editableTextBoxHeader_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var textBox = sender as TextBox;

            if (textBox.IsVisible)
            {
                textBox.Focusable = true;
                textBox.IsEnabled = true;
                textBox.Focus();
                oldText = textBox.Text;
                System.Console.WriteLine("dziala 02-06-2018");
            }
        }

        /// <summary>
        /// Return and Escape both clear Focusable on the box; Escape first puts oldText back, so a
        /// save in LostFocus after that stores the name from before editing.
        /// </summary>
        private void editableTextBoxHeader_KeyDown(object sender, KeyEventArgs e)
        {
            var textBox = sender as TextBox;

            if (e.Key == Key.Return)
            {
                textBox.Focusable = false;
            }

            if (e.Key == Key.Escape)
            {
                textBox.Text = oldText;
                System.Console.Write("old text " + oldText);
                textBox.Focusable = false;
            }
        }

        /// <summary>
        /// Saves the text of a rename box when it loses focus, whether it changed or not, and ends
        /// edit mode by clearing Edit on the bound node.
        /// </summary>
        private void editableTextBoxHeader_LostFocus(object sender, RoutedEventArgs e)
        {
            // The name is saved to the node behind the text box that lost focus.
            var editedNode = (NodeViewModel)((TextBox)sender).DataContext;

            var newName = ((TextBox)sender).Text;

            editedNode.Name = newName;
            
            editedNode.Edit = false;
            //update db

            using (var context = new ReportQueryEntities2())
            {
                // The database row is updated first and the in-memory MIVOLIX_Hierarchy_List entry
                // second, so both views show the new name; Find returns null if the row was
                // removed meanwhile, which throws here.
                context.MIVOLIX_Hierarchy_List.Find(editedNode.Id).Gname = newName;
                context.SaveChanges();
                // The in-memory entry is updated only when present, so a folder known to the
                // database but missing from the list is renamed only in the database.
                if (this.MIVOLIX_Hierarchy_List.Where(x => x.Gid == editedNode.Id).Count()>0)
                {
                    this.MIVOLIX_Hierarchy_List.Find(x => x.Gid == editedNode.Id).Gname = newName;
                }
            }

            System.Console.WriteLine("sender " + sender.GetType().Name + " " + editedNode.Name );
            // After the rename the contents pane is rebuilt, and UpdateLayout forces an immediate
            // layout pass on both the pane and the tree.
            RefreshContentOfDirectory();

            
            MIVOLIX_contentOfDirectory.UpdateLayout();
            MIVOLIX_catalogHierarchy.UpdateLayout();
        }

        /// <summary>
        /// Selecting a tree node leaves edit mode and lists that folder's contents;
        /// currentDispayedDirectoryID becomes the selected Gid and currentSelectedDirectoryID its
        /// parent, which GotoParentDirectory_Click climbs from.
        /// </summary>
        private void treeView_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            this.IsInEditMode = false;
            // With no selection Convert.ToInt64(null) returns 0, so parentID is 0 and the content
            // list below keeps its old source.
            var parentID = Convert.ToInt64(this.MIVOLIX_catalogHierarchy.SelectedValue);

            if (this.MIVOLIX_Hierarchy_List.Where(gNode => gNode.Gid == parentID).Count() > 0)
            {
                // Convert.ToInt16 throws OverflowException above 32767, so these fields hold only
                // folder Ids in the Int16 range. If the Gid is not in the list, all three fields
                // keep their previous values.
                currentSelectedDirectoryID = Convert.ToInt16(MIVOLIX_Hierarchy_List.Where(gNode => gNode.Gid == parentID).First().GparentId);

                currentDispayedDirectoryID = Convert.ToInt16(MIVOLIX_Hierarchy_List.Where(gNode => gNode.Gid == parentID).First().Gid);

                currentDispayedDirectoryName = MIVOLIX_Hierarchy_List.Where(gNode => gNode.Gid == parentID).First().Gname;
            }
                System.Console.WriteLine(" currentSelectedDirectoryID=" + currentSelectedDirectoryID.ToString()
                    + " parentId " + parentID.ToString());

            if (parentID != 0)
            {
                // The contents pane shows every entry in unionDirRepListsInDirectory whose
                // ParentID is the selected folder, folders and reports together.
                this.MIVOLIX_contentOfDirectory.ItemsSource = unionDirRepListsInDirectory.FindAll(
                                                   gNode => gNode.ParentID == parentID);
            }

            this.MIVOLIX_contentOfDirectory.UpdateLayout();
            this.ContentOfDirectory.Content
                    = "Content Of Directory: " + currentDispayedDirectoryName;
        }

        /// <summary>
        /// Moves the contents pane up one folder and updates the header to match.
        /// </summary>
        private void GotoParentDirectory_Click(object sender, RoutedEventArgs e)
        {
            // The parent's contents are listed and become the displayed folder before the parent
            // Id is moved up one level.
            this.MIVOLIX_contentOfDirectory.ItemsSource
                = this.unionDirRepListsInDirectory.FindAll(gP =>
                                    gP.ParentID == currentSelectedDirectoryID);
            // Above the top folder there is no matching row, First throws, and the message is
            // shown while the displayed folder stays as it is.
            try
            {
                currentDispayedDirectoryName = MIVOLIX_Hierarchy_List.Where
                                                (gNode => gNode.Gid == currentSelectedDirectoryID).First().Gname;
                // Example: folder 7 is displayed, under 3, under 1, so currentSelectedDirectoryID
                // is 3; after the click 3 is displayed and currentSelectedDirectoryID becomes 1.
                currentDispayedDirectoryID = currentSelectedDirectoryID;
                currentSelectedDirectoryID = Convert.ToInt16(MIVOLIX_Hierarchy_List.Where
                                                (gNode => gNode.Gid == currentSelectedDirectoryID).First().GparentId);

            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message);
            }
            

            this.ContentOfDirectory.Content
                    = "Content Of Directory: " + currentDispayedDirectoryName;
            this.MIVOLIX_contentOfDirectory.UpdateLayout();
        }

        /// <summary>
        /// Records the selected report for PasteReportToPaste_Click. A pane entry's value starts
        /// with its kind, 1 for a report and 2 for a folder, followed by the Id, so "157" gives
        /// report Id 57; folders are ignored.
        /// </summary>
        private void CopyReportToPaste_Click(object sender, RoutedEventArgs e)
        {
            if (MIVOLIX_contentOfDirectory.SelectedValue != null)
            {
                if (Convert.ToInt64(MIVOLIX_contentOfDirectory.SelectedValue.ToString().Substring(0, 1)) == 1)
                {
                    selectedReportIDToPaste =
                        Convert.ToInt64(MIVOLIX_contentOfDirectory.SelectedValue.ToString().Substring(1,
                        MIVOLIX_contentOfDirectory.SelectedValue.ToString().Length - 1));

                    PasteReport.Foreground = System.Windows.Media.Brushes.Black;
                }
            }
        }

        /// <summary>
        /// Pastes the recorded report into the displayed folder, saves, reloads the report list and
        /// the union list, and shows the target folder. Any exception goes to a message box and
        /// skips the remaining steps.
        /// </summary>
        private void PasteReportToPaste_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var cntxNewReport = new ReportQueryEntities2();
                // Find returns null when no report has that Id, and reading Id then throws into
                // the catch below.
                var originReport = cntxNewReport.ReportsLists.Find(selectedReportIDToPaste);
                var originReportID = originReport.Id;


                var GroupOfReportID = currentDispayedDirectoryID;
                // The report is given the displayed folder as its group only if that Gid exists in
                // the database; otherwise it keeps its current group.
                if (cntxNewReport.MIVOLIX_Hierarchy_List.
                                 Where(s => s.Gid == GroupOfReportID).Count() > 0)
                {
                    originReport.IdGroupOfReports = cntxNewReport.MIVOLIX_Hierarchy_List.
                                 Where(s => s.Gid == GroupOfReportID).First().Gid;
                    originReport.GroupOfReports = cntxNewReport.MIVOLIX_Hierarchy_List.
                                 Where(s => s.Gid == GroupOfReportID).First().Gname;
                }

                // addedReportID is read before SaveChanges, so it holds the Id the entity had at
                // that moment, and the parameter query below filters on it.
                var addedReport = cntxNewReport.ReportsLists.Add(originReport);
                var addedReportID = addedReport.Id;
                System.Console.WriteLine(addedReportID.ToString()
                          + " " + currentDispayedDirectoryID.ToString()
                          + " " + selectedReportIDToPaste.ToString()
                          );
                cntxNewReport.SaveChanges();

                // The report list is reloaded from the database and grouped by GroupOfReports for
                // display.
                var elementFromDatabaseToView = new ListCollectionView(cntxNewReport.ReportsLists.ToList());
                elementFromDatabaseToView.GroupDescriptions.Add(new PropertyGroupDescription("GroupOfReports"));

                ReportList.ItemsSource = elementFromDatabaseToView;

                // Each parameter whose IDReport equals addedReportID is set to originReport.Id as
                // it stands after saving, added, and saved one at a time.
                var parameterToCopy = cntxNewReport.Parameters.Where(s => s.IDReport
                                    == addedReportID).ToList();

                foreach (Parameter parameter in parameterToCopy)
                {
                    parameter.IDReport = originReport.Id;
                    cntxNewReport.Parameters.Add(parameter);

                    cntxNewReport.SaveChanges();
                }



                // unionDirRepListsInDirectory is rebuilt from scratch: one folder entry of kind 2
                // per in-memory folder, then one report entry of kind 1 per report, each keyed by
                // its kind digit followed by its Id.
                unionDirRepListsInDirectory.Clear();
                this.ReportListInMemory = cntxNewReport.ReportsLists.ToList();

                foreach (MIVOLIX_Hierarchy d in MIVOLIX_Hierarchy_List)
                {
                    unionDirRepListsInDirectory.Add(new UnionDirRepLists("2" + d.Gid.ToString()
                                                                            , 2, d.Gid, d.Gname, null, null
                                                                            , d.GparentId));
                }

                foreach (ReportsList d in ReportListInMemory.ToList())
                {
                    // A report's parent in the pane is its IdGroupOfReports narrowed by
                    // Convert.ToInt16, which throws above 32767.
                    unionDirRepListsInDirectory.Add(new UnionDirRepLists("1" + d.Id.ToString()
                                                                            , 1, d.Id, d.ReportName
                                                                            , d.Property, d.Description
                                                                            , Convert.ToInt16(d.IdGroupOfReports)));
                }

                // The pane and navigation state move to the report's group; the First call throws
                // if that group is not in the in-memory list.
                this.MIVOLIX_contentOfDirectory.ItemsSource
                            = this.unionDirRepListsInDirectory.FindAll(gNode => gNode.ParentID ==
                            originReport.IdGroupOfReports);

                //przenioslem sie do current directory
                currentSelectedDirectoryID = Convert.ToInt16(MIVOLIX_Hierarchy_List.First(gNode => gNode.Gid == originReport.IdGroupOfReports).GparentId);
                currentDispayedDirectoryID = Convert.ToInt16(originReport.IdGroupOfReports);
                // selectedReportIDToPaste is not cleared, only the paste button is greyed.
                PasteReport.Foreground = System.Windows.Media.Brushes.Gray;




            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message);
            }
             


        }

        /// <summary>
        /// Shows and selects the all-reports item when the check is on; when it is off, that item
        /// is hidden and the directories item selected, so the hidden one does not stay selected.
        /// </summary>
        private void AllReportsList_Click(object sender, RoutedEventArgs e)
        {
            if (AllReportsListCheck.IsChecked)
            {
                ListofReports.Visibility = Visibility.Visible;
                ListofReports.IsSelected = true;
            }
            else
            {
                ListofReports.Visibility = Visibility.Collapsed;
                ListofReports.IsSelected = false;
                ListofDirectories.IsSelected = true;
            }
        }
    }
}
