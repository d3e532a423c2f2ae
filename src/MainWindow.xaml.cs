/*
 * Holds the main window's state fields and raises change notification for the edit-mode flag, so
 * anything bound to IsInEditMode refreshes when the flag is set.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Data.SqlClient;
using System.Collections.ObjectModel;
using System.Data;
using System.Windows.Markup;
using System.Data.OleDb;
using System.ComponentModel;

namespace Reports
{
    public partial class MainWindow : Window, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        public DataView dv;
        private bool isInEditMode;
        public bool IsInEditMode
        {
            get { return isInEditMode; }
            // Raises PropertyChanged on every assignment, even when the new value equals the old
            // one.
            set
            {
                isInEditMode = value;
                // With no subscribers the event is null, and invoking it would throw a
                // NullReferenceException.
                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("IsInEditMode"));
            }
        }
        /// <summary>
        /// Both directory IDs start at 0 until a directory is selected or displayed.
        /// </summary>
        private int currentSelectedDirectoryID = 0;
        private int currentDispayedDirectoryID = 0;
        private string currentDispayedDirectoryName = "";
        private bool inputOrReport = false;
        private bool inputOrParam = false;
        private bool inputOrGroup = false;
        private string ChartType;
        private Ellipse DataEllipse;
        private Label DataLabel;
        private Matrix WtoDMatrix, DtoWMatrix;
        private
                long IdDirectoryToCopy;
        private bool IfCut = false;
        private string oldText;
        private long selectedReportIDToPaste = 0;
    }
}
