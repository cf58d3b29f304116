using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;

namespace FenraRen.Custom
{
    /// <summary>An ObservableCollection that can tell its list that one item changed, so the row is redrawn.</summary>
    public class CustomObservableCollection<T> : ObservableCollection<T>
    {
        public CustomObservableCollection(IEnumerable<T> items) : base(items) { }

        public void ReportItemChange(T item)
        {
            int index = IndexOf(item);
            if (index >= 0)
                OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, item, item, index));
        }
    }
}
