/*
 * Holds picker state: ItemList is the bound list shown, TempItemList a plain second list,
 * SelectedItem the chosen entry and FilterType a text tag, and only ItemList raises change
 * notification.
 */
using FenraRen.Models;
using System.Collections.Generic;

using Xamarin.Forms;

namespace FenraRen.ViewModels
{
    public class KYCPickerViewModel : BaseViewModel
    {
        public KYCPickerViewModel()
        {
                  
        }


        private List<FilterListData> _itemList;
        public List<FilterListData> ItemList
        {
            get { return _itemList; }
            set
            {
                _itemList = value;
                OnPropertyChanged("ItemList");
            }
        }


        public List<FilterListData> TempItemList = new List<FilterListData>();

        public FilterListData SelectedItem = new FilterListData();

        public string FilterType = string.Empty;

    }
}
