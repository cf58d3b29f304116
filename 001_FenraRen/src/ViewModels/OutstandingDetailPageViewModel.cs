/*
 * Turns a retailer's outstanding-document rows into a bindable list and a total for the details
 * page. GetOSList projects the rows, stores them in OSList and sets TotalOSAmt from their sum.
 */
using FenraRen.Models;
using System.Collections.ObjectModel;
using System;
using System.Collections.Generic;
using System.Linq;

namespace FenraRen.ViewModels
{
  public   class OutstandingDetailPageViewModel : BaseViewModel
    {
        #region private Variable

        private string _retailerName;
        private ObservableCollection<LinqOutstandingList> _osList;
        private string _totalOSAmt;
        #endregion

        #region Public Variable

        public string RetailerName
        {
            get { return _retailerName; }
            set
            {
                _retailerName = value;
                OnPropertyChanged(nameof(RetailerName));
            }
        }
        public ObservableCollection<LinqOutstandingList> OSList
        {
            get { return _osList; }
            set
            {
                _osList = value;
                OnPropertyChanged(nameof(OSList));
            }
        }
        public string TotalOSAmt
        {
            get { return _totalOSAmt; }
            set
            {
                _totalOSAmt = value;
                OnPropertyChanged(nameof(TotalOSAmt));
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Copies the document number, dates, amount and elapsed days of each row. An empty input
        /// gives an empty list and a total of "0", and a null input makes Select throw. The total
        /// is turned into text in the current culture, so amounts 100 and 250 give 350.
        /// </summary>
        public void GetOSList(List<DSO_retailer_OS_Dtl> dsoRetailerOSData)
        {
            var objOsList = dsoRetailerOSData.Select(c => new LinqOutstandingList
            {
                doc_no = c.doc_no,
                doc_dt = c.doc_dt,
                os_amt = c.os_amt,
                due_dt = c.due_dt,
                ElapsedDays = c.ElapsedDays

            });
            OSList = new ObservableCollection<LinqOutstandingList>(objOsList.ToList());
            TotalOSAmt = Convert.ToString(OSList.Sum(x => x.os_amt));
        }

        #endregion
    }
}
