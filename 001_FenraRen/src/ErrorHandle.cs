/*
 * Turns an error's details into a row of the local SQLite error log, opening a fresh database
 * wrapper for each call and disposing it when the insert is done. GetErrorList passes the work to
 * a platform service resolved through DependencyService.
 */
using System;

using Xamarin.Forms;

namespace FenraRen
{
	public class ErrorHandle
    {
		public void addError(string pError_type, string pError_msg, string pError_page, int pError_line, string pError_description = null, string pDSO_Cd = null, string pIntegration_flag = null)
        {
            // Any failure is swallowed, whether opening the connection, creating the tables or
            // inserting, so a caller never learns that logging failed.
            try
            {
                Models.BRILEREL_Error_log item_brilerel = new Models.BRILEREL_Error_log();
                item_brilerel.Error_type = pError_type;
                item_brilerel.Error_msg = pError_msg;
                item_brilerel.Error_page = pError_page;
                // The line number is stored as text.
                item_brilerel.Error_line = pError_line.ToString();
                item_brilerel.Error_date = "";
                item_brilerel.Error_description = pError_description;
                item_brilerel.DSO_Cd = pDSO_Cd;
                item_brilerel.Integration_flag = pIntegration_flag;
                //SAVE to SQLite DataBase
                using (CreateNewDB data = new CreateNewDB())
                {
                    data.Save_BRILEREL_Error_log(item_brilerel);
                }
            }
            catch (Exception)
            {

            }
        }
		// To Get The List Of Errors
		public void GetErrorList( )
		{
			DependencyService.Get<IErrorLog>().GetData();
		}

       
    }
}
