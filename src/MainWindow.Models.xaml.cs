/*
 * Defines small data types for the reports window. A checkable list item raises a property-change
 * event when its checked state changes through IsChecked. A tree model holds an observable
 * collection of nodes, and a filter pairs one attribute name with a list of values. A series point
 * keeps x, y and two labels, which its constructor sets and getter methods read.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reflection.Emit;
using System.ComponentModel;
using System.Security.Cryptography;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Shapes;
using System.Windows.Automation.Provider;
using System.Reflection.Metadata;
using Path = System.IO.Path;
using System.Data.SqlClient;
using System.Windows.Markup;
using System.Windows.Controls.Primitives;

namespace Reports
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window, INotifyPropertyChanged
    {
        public class CheckedListItem : INotifyPropertyChanged
        {
            public string Name { get; set; }
            /// <summary>
            /// Writing this property directly changes the state without raising PropertyChanged,
            /// unlike the IsChecked setter.
            /// </summary>
            public bool _IsChecked { get; set; }

            public bool IsChecked
            {
                get
                {
                    return _IsChecked;
                }
                set
                {
                    // Assigning the current value again raises no event, so bound controls are not
                    // refreshed for a value that did not change.
                    if (_IsChecked != value)
                    {
                        _IsChecked = value;
                        NotifyPropertyChanged("IsChecked");
                    }
                }
            }

            /// <summary>
            /// With no subscribers attached, the null-conditional call does nothing.
            /// </summary>
            private void NotifyPropertyChanged(string propertyName) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

            public event PropertyChangedEventHandler PropertyChanged;
        }
    }

    public class TreeViewModel
    {
        public ObservableCollection<NodeViewModel> Items { get; set; }

        
    }

    public class tempFilters
    {
        public string attributName { get; set; }
        public List<string> attributeValueList { get; set; }
    }

    public class seriesLine
    {
        double x { get; set; }
        double y { get; set; }    
        string labelValue { get; set; }
        string labelX { get; set; }


        /// <summary>
        /// Arguments map in order to x, y, value label and x-axis label, so new seriesLine(2, 5.5,
        /// "5.5", "Feb") gives getX() 2 and getLabelX() "Feb".
        /// </summary>
        public seriesLine(double vX, double vY, string vlabelValue, string vlabelX)
        {
            x = vX;
            y = vY;
            labelValue = vlabelValue;
            labelX = vlabelX;
        }
        public double getX()
        {
            return x;
        }
        public double getY()
        {
            return y;
        }
        public string getLabelValue()
        {
            return labelValue;
        }
        public string getLabelX()
        {
            return labelX;
        }
    }
}
