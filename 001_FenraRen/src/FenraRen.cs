/*
 * Declares three independent contracts for platform code: saving and reading error-log records,
 * asynchronously saving a PDF from a URL and opening a file path, and navigating home.
 */
using FenraRen.Models;
using System.Collections.Generic;
using Xamarin.Forms;

namespace FenraRen
{
    public interface IErrorLog
    {
        string SaveError(BRILEREL_Error_log rbperrorlog);
        List<BRILEREL_Error_log> GetData();
    }

    public interface ISavePdf
    {
        System.Threading.Tasks.Task<string> SavePdfToDisk(string Id, string url);
        void OpenPdf(string filepath);

    }

    public interface INavigationHelper
    {
        void NavigateToHomeScreen();
    }
}
