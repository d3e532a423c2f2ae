/*
 * A bindable tree node with a key, three observable settings and a child list. A view that binds
 * to Name, Edit or Expand refreshes when one is set, because each setter stores the value before
 * it raises the event.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace Reports
{
    /// <summary>
    /// One directory of the tree; Name, Edit and Expand change on nodes already shown, so they
    /// raise PropertyChanged.
    /// </summary>
    public class NodeViewModel : INotifyPropertyChanged
    {
        private string name;
        private bool edit;
        private bool expand;

        public long Id { get; set; }

        public string Name
        {
            get { return name; }
            set
            {
                name = value;
                // The event fires even when the new value equals the old one, because the setter
                // makes no comparison.
                NotifyPropertyChanged("Name");
            }
        }

        public bool Edit
        {
            get { return edit; }
            set
            {
                edit = value;
                NotifyPropertyChanged("Edit");
            }
        }

        public bool Expand
        {
            get { return expand; }
            set
            {
                expand = value;
                NotifyPropertyChanged("Expand");
            }
        }

        /// <summary>
        /// Assigning a new collection raises no PropertyChanged. Only adds and removes inside the
        /// collection reach a view, through the collection's own CollectionChanged.
        /// </summary>
        public ObservableCollection<NodeViewModel> Children { get; set; }

        /// <summary>
        /// The null-conditional call does nothing while there are no subscribers, so the setters
        /// can run before any binding attaches.
        /// </summary>
        private void NotifyPropertyChanged(string propertyName) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
