/*
 * Fetches new-launch SKUs and publishes them as FreeHitSKUList only when the service returns a
 * non-empty list. A null or empty reply leaves the existing value, which starts as null. There is
 * no connectivity check or exception handling here, so failures reach the caller through the task.
 */
using FenraRen.Models;
using FenraRen.Services;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace FenraRen.ViewModels
{
    public class SchemeNewLaunchViewModel : BaseViewModel
    {
        ObservableCollection<SCHEME_FREE_HIT_SKU> _freeHitSKUList;
        public ObservableCollection<SCHEME_FREE_HIT_SKU> FreeHitSKUList
        {
            get { return _freeHitSKUList; }
            set
            {
                _freeHitSKUList = value;
                OnPropertyChanged("FreeHitSKUList");
            }
        }

        public async Task Get_NPG_New_Launches()
        {
            var clsCommonDA = new clsCommonDA();
            var WebFNPGList = await clsCommonDA.Get_NPG_New_Launches();
            if (WebFNPGList != null && WebFNPGList != null && WebFNPGList.Count > 0)
                FreeHitSKUList = new ObservableCollection<SCHEME_FREE_HIT_SKU>(WebFNPGList);
        }
    }
}
