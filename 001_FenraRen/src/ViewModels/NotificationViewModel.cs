/*
 * Loads the notification list into NotificationList and forwards a status update for one
 * notification id to clsCommonDA. There is no exception handling here, so data-access failures
 * reach the caller.
 */
using FenraRen.Models;
using FenraRen.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace FenraRen.ViewModels
{
    public class NotificationViewModel : BaseViewModel
    {
        #region Properties

        private ObservableCollection<NotificationModel> _notificationList;
        public ObservableCollection<NotificationModel> NotificationList
        {
            get { return _notificationList; }
            set
            {
                _notificationList = value;
                OnPropertyChanged("NotificationList");
            }
        }

        #endregion

        #region Methods
        public async Task GetNotifications()
        {
            List<NotificationModel> lst = await new clsCommonDA().Get_Notification_List();
            // A null result would make this constructor throw, and the exception goes straight to
            // the caller.
            NotificationList = new ObservableCollection<NotificationModel>(lst);
        }

        /// <summary>
        /// Returns the model from the data-access call unchanged. This method does not touch
        /// NotificationList.
        /// </summary>
        public async Task<NotificationModel> Update_Notification_Status(string notification_Id)
        {
            return await new clsCommonDA().Update_BRILEREL_Notify_Status(notification_Id);
        }

        #endregion
    }
}
