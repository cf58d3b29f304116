/*
 * Fills the quarterly target panel and supplies the announcement carousel's item template.
 * SetSelectedTarget reads App.SelectedTarget and App.QuaterTargets, which must already be set, and
 * fetches the current quarter. It then writes the period label, the years of quarters 2 to 4 and
 * the amounts for the chosen target type into labels created by InitializeComponent. All of that
 * work is posted to the main thread because it touches views. CreateAnnouncementItemTemplate
 * builds one full-size image per carousel item, bound to its Image_URL.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FFImageLoading.Forms;
using System.Threading.Tasks;
using FenraRen.Data;
using FenraRen.Models;
using FenraRen.Extensions;
using Acr.UserDialogs;
using Plugin.FilePicker;
using Plugin.FilePicker.Abstractions;
using Plugin.Permissions;
using Xamarin.Essentials;
using Plugin.Media;
using Plugin.Media.Abstractions;
using static FenraRen.Models.clsJobCompletion;
using System.Net.Http;
using static Xamarin.Essentials.Permissions;
using System.Net.Http.Headers;
using Microsoft.WindowsAzure.Storage;
using Microsoft.WindowsAzure.Storage.Blob;
using Plugin.Settings;

namespace FenraRen
{
    public partial class HomeView : ContentPage
    {
        /// <summary>
        /// Returns once the work is queued, not when it finishes. Nothing is awaited in this body,
        /// so a caller awaiting it gets a completed task before any label changes. Any exception
        /// inside the queued block is caught and dropped, leaving the labels as they were.
        /// </summary>
        protected async Task SetSelectedTarget()
        {
           
            try
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                  try
                  {
             
                    // A null, empty or single-space target type leaves the panel untouched.
                    if (!string.IsNullOrEmpty(App.SelectedTarget) && App.SelectedTarget != " ")
                    {
                        txtSelectClub.IsVisible = false;
                        regionSelectedTarget.IsVisible = true;
                          // The quarter string picks the row of App.QuaterTargets.clsRetailers
                          // whose QTR matches it; with no matching row nothing is shown.
                          var currentQuarter = await objclsCommonDA.GET_CURRENT_QUARTER();
                        if (currentQuarter != null)
                        {
                            var current = App.QuaterTargets.clsRetailers.FirstOrDefault(q => q.QTR == currentQuarter.ToString());
                            if (current != null)
                            {
                                if (currentQuarter == current.QTR)
                            {
                                    txtCurrentYear.Text = current.Yr;
                                    // Quarter numbers start from April: "1" is Apr-Jun, "2"
                                    // Jul-Sep, "3" Oct-Dec and "4" Jan-Mar, matching the fixed
                                    // rows built in the layout. Any other value keeps the label's
                                    // earlier text.
                                    if (currentQuarter == "1")
                                    {
                                        txtCurrentMonth.Text = "Apr-Jun '";
                                    }
                                    else if (currentQuarter == "2")
                                    {
                                        txtCurrentMonth.Text = "Jul-Sep '";
                                    }
                                    else if (currentQuarter == "3")
                                    {
                                        txtCurrentMonth.Text = "Oct-Dec '";
                                    }
                                    else if (currentQuarter == "4")
                                    {
                                        txtCurrentMonth.Text = "Jan-Mar '";
                                    }
                                   
                                    // The three rows below always show quarters 2, 3 and 4,
                                    // whichever quarter is current; a missing row leaves its year
                                    // label null.
                                    var nextQ = App.QuaterTargets.clsRetailers.FirstOrDefault(q => q.QTR == "2");
                                    txtYear2.Text = nextQ?.Yr;
                                    var nextQ2 = App.QuaterTargets.clsRetailers.FirstOrDefault(q => q.QTR == "3");
                                    txtYear3.Text = nextQ2?.Yr;
                                    var nextQ3 = App.QuaterTargets.clsRetailers.FirstOrDefault(q => q.QTR == "4");
                                    txtYear4.Text = nextQ3?.Yr;
                                    // The target type picks which amount column is shown: GG
                                    // gold_growth, GS gold_strech, PG plat_growth, PS plat_strech;
                                    // any other code leaves the amounts unset. Concatenating a
                                    // null amount gives just "Rs.", and an amount that prints as
                                    // 25000 shows as "Rs.25000".
                                    if (App.SelectedTarget == "GG")
                                    {
                                        txtCurrentTarget.Text = "Rs." + current.gold_growth;
                                        txtQuarter2Target.Text = "Rs." + nextQ?.gold_growth;
                                        txtQuarter3Target.Text = "Rs." + nextQ2?.gold_growth;
                                        txtQuarter4Target.Text = "Rs." + nextQ3?.gold_growth;
                                        // The total comes from App.QuaterTargets.TotalRow, not
                                        // from adding up the quarter rows here.
                                        txtTotalTarget.Text = "Rs." + App.QuaterTargets.TotalRow.gold_growth;
                                    }
                                    else if (App.SelectedTarget == "GS")
                                    {
                                        txtCurrentTarget.Text = "Rs." + current.gold_strech;
                                        txtQuarter2Target.Text = "Rs." + nextQ?.gold_strech;
                                        txtQuarter3Target.Text = "Rs." + nextQ2?.gold_strech;
                                        txtQuarter4Target.Text = "Rs." + nextQ3?.gold_strech;
                                        txtTotalTarget.Text = "Rs." + App.QuaterTargets.TotalRow.gold_strech;
                                    }
                                    else if (App.SelectedTarget == "PG")
                                    {
                                        txtCurrentTarget.Text = "Rs." + current.plat_growth;
                                        txtQuarter2Target.Text = "Rs." + nextQ?.plat_growth;
                                        txtQuarter3Target.Text = "Rs." + nextQ2?.plat_growth;
                                        txtQuarter4Target.Text = "Rs." + nextQ3?.plat_growth;
                                        txtTotalTarget.Text = "Rs." + App.QuaterTargets.TotalRow.plat_growth;
                                    }
                                    else if (App.SelectedTarget == "PS")
                                    {
                                        txtCurrentTarget.Text = "Rs." + current.plat_strech;
                                        txtQuarter2Target.Text = "Rs." + nextQ?.plat_strech;
                                        txtQuarter3Target.Text = "Rs." + nextQ2.plat_strech;
                                        txtQuarter4Target.Text = "Rs." + nextQ3.plat_strech;
                                        txtTotalTarget.Text = "Rs." + App.QuaterTargets.TotalRow.plat_strech;
                                    }
                                }
                            }
                        }
                    }
                  }
                  catch (Exception)
                  {

                  }
                });
            }
            catch (Exception)
            {

            }
        }

        private static DataTemplate CreateAnnouncementItemTemplate()
        {
            // The factory runs once per carousel item, so each item gets its own Image.
            return new DataTemplate(() =>
            {
                var productImg = new Image
                {
                    StyleId = "productImg",
                    Aspect = Aspect.Fill,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                // Binds Source to the item's Image_URL and makes the item itself the image's
                // binding context.
                productImg.SetBinding(Image.SourceProperty, "Image_URL");
                productImg.SetBinding(BindableObject.BindingContextProperty, ".");
                return productImg;
            });
        }
    }
}
