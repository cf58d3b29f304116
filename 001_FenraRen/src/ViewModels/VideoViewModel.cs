/*
 * Defines a view model with no members beyond those its base class provides.
 */
using FenraRen.Services;
using Rg.Plugins.Popup.Extensions;

namespace FenraRen.ViewModels
{
    public class VideoViewModel : BaseViewModel
    {

        #region Constructor and other method

        public VideoViewModel()
        {
        } 
        #endregion
    }
}
