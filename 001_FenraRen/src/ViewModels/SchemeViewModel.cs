/*
 * Holds SchemeModel items for binding; replacing SchemeList raises a change notification, but
 * adding or removing items does not.
 */
using FenraRen.Models;
using System.Collections.Generic;

namespace FenraRen.ViewModels
{
    public class SchemeViewModel : BaseViewModel
    {
        List<SchemeModel> _schemeList = new List<SchemeModel>();
        public List<SchemeModel> SchemeList
        {
            get { return _schemeList; }
            set
            {
                _schemeList = value;
                OnPropertyChanged("SchemeList");
            }
        }
    }
}
