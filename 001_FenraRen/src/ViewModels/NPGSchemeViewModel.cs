/*
 * Fetches NPG scheme records from clsCommonDA and exposes them as NPGSchemeList. Each call
 * replaces the collection as a whole, so bindings get one change notification instead of one per
 * item.
 */
using FenraRen.Models;
using FenraRen.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace FenraRen.ViewModels
{
    public class NPGSchemeViewModel : BaseViewModel
    {
        #region Properties

        private ObservableCollection<NPG_Scheme_Data> _nPGSchemeList;
        public ObservableCollection<NPG_Scheme_Data> NPGSchemeList
        {
            get { return _nPGSchemeList; }
            set
            {
                _nPGSchemeList = value;
                OnPropertyChanged("NPGSchemeList");
            }
        }

        #endregion

        #region Methods
        public async Task GetNPGSchemeData()
        {
            try
            {
                List<NPG_Scheme_Data> lst = await new clsCommonDA().Get_NPG_Schemes();
                // Building an ObservableCollection from a null list throws ArgumentNullException.
                // That exception is caught below and only written to debug output, and the
                // previous NPGSchemeList stays.
                NPGSchemeList = new ObservableCollection<NPG_Scheme_Data>(lst);
            }
            catch (Exception e)
            {
                System.Diagnostics.Debug.WriteLine(e);
            }

        }

        #endregion
    }
}
