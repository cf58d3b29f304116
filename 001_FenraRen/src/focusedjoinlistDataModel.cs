/*
 * Holds a list of focusedjoinlist records for binding and raises PropertyChanged with the name
 * "ItemList" when the whole list is replaced, so bound views reload it.
 */
using System.Collections.Generic;
using System.ComponentModel;
using FenraRen.Models;

namespace FenraRen
{
    public class focusedjoinlistDataModel : INotifyPropertyChanged
    {
        private List<focusedjoinlist> itemlist = new List<focusedjoinlist>();
        public List<focusedjoinlist> ItemList
        {
            get { return itemlist; }
            // Only assigning a new list notifies; adding to or removing from the current list
            // raises nothing.
            set { itemlist = value; OnPropertyChanged("ItemList"); }
        }
        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string propertyName)
        {
            // The event is null while no view has subscribed.
            if (PropertyChanged != null)
            {
                var args = new PropertyChangedEventArgs(propertyName);
                PropertyChanged(this, args);
            }
        }
    }
}
