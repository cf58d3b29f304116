/*
 * Runs the retailer login screen. The constructor builds the styles and images in code and turns
 * two labels into links to the username and password recovery pages. A login click checks
 * connectivity and the two entries, then authenticates through
 * objCommonDA.GET_AUTHENTICATE_RETAILER and picks a route from the result. A missing retailer code
 * gives a warning. A first-time flag of "1" or empty opens the change-password page. Any other
 * flag saves the user locally, fills GlobalClass, logs the activity and replaces the app's main
 * page. Each outcome is recorded as an App Center "Login" event, and the back button offers to
 * close the app.
 */
using BRILEREL.JSONRootObjects;
using FenraRen.Custom;
using FenraRen.Services;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using FenraRen.Resx;
using Xamarin.Essentials;

using Xamarin.Forms;
using Acr.UserDialogs;
using Microsoft.AppCenter.Analytics;
using Newtonsoft.Json.Linq;

namespace FenraRen
{
    public partial class Login : WaitingPage
    {
        clsAuthenticate_Retailer LoginDtl = new clsAuthenticate_Retailer();
        /// <summary>
        /// One data-access instance per page, used both to authenticate and to write the user
        /// activity log after a successful login.
        /// </summary>
        clsCommonDA objCommonDA = new clsCommonDA();
        List<clsAuthenticate_Retailer> myList = new List<clsAuthenticate_Retailer>();
        CreateNewDB database;
        public Login()
        {
            InitializeComponent();
            try
            {
                Analytics.TrackEvent("Login Constructor");

                // The page shows no navigation bar, so leaving it by back press goes through
                // OnBackButtonPressed below.
                NavigationPage.SetHasNavigationBar(this, false);

                // A tap recognizer makes the label behave as a link. Its text colour matches the
                // login button background set further down.
                var f_gestureRecognizer = new TapGestureRecognizer();
                f_gestureRecognizer.Tapped += ForgetPassword_Tapped;
                lblForgetPw.GestureRecognizers.Add(f_gestureRecognizer);
                lblForgetPw.TextColor = Color.FromHex("#0075BE");


                var f_u_gestureRecognizer = new TapGestureRecognizer();
                f_u_gestureRecognizer.Tapped += ForgetUserName_Tapped;
                lblForgetUnPw.GestureRecognizers.Add(f_u_gestureRecognizer);
                lblForgetUnPw.TextColor = Color.FromHex("#0075BE");

                // Images load from resources embedded in the assembly by manifest name, so each
                // string must match the resource path exactly.
                imgUserName.Source = ImageSource.FromResource("FenraRen.BRILERELEmbeddedResources.user.png");
                imgPassword.Source = ImageSource.FromResource("FenraRen.BRILERELEmbeddedResources.padlock.png");

                imgObritia.Source = ImageSource.FromResource("FenraRen.BRILERELEmbeddedResources.BRILEREL3_Icon.png");
                imgBottom.Source = ImageSource.FromResource("FenraRen.BRILERELEmbeddedResources.Bottombackground.jpg");

                imgUserName.HeightRequest = 30;
                imgPassword.HeightRequest = 30;
                imgObritia.VerticalOptions = LayoutOptions.Center;
                imgObritia.HorizontalOptions = LayoutOptions.Center;
                imgObritia.HeightRequest = 170;
                // Styles are built in code rather than XAML and assigned directly to the controls
                // below.
                var buttonStyle = new Style(typeof(Button))
                {
                    Setters = {
                    new Setter {Property = Button.FontSizeProperty, Value=14  },    
                    new Setter {Property = Button.TextColorProperty, Value=Color.White  },
                     new Setter {Property = Button.BackgroundColorProperty, Value=Color.FromHex("#0075BE")},
                    new Setter {Property = Button.VerticalOptionsProperty, Value=LayoutOptions.CenterAndExpand  },
                }
                };

                var entryTextStyle = new Style(typeof(Entry))
                {
                    Setters = {
                    new Setter {Property = Entry.FontSizeProperty, Value=14  },
                     new Setter {Property = Entry.TextColorProperty, Value=Color.Gray},
                      new Setter {Property = Entry.HorizontalTextAlignmentProperty, Value=TextAlignment.Start },
                       new Setter {Property = Entry.VerticalOptionsProperty, Value=LayoutOptions.Start},
                       new Setter {Property = Entry.HorizontalOptionsProperty, Value=LayoutOptions.FillAndExpand }

                }
                };

                // Both entries share one style instance, so changing it affects username and
                // password alike.
                txtUserName.Style = entryTextStyle;
                txtPassword.Style = entryTextStyle;
                buttonLogin.Style = buttonStyle;
                buttonLogin.HeightRequest = 60;

                // Clears any loading overlay still showing when the page is constructed.
                UserDialogs.Instance.HideLoading();
            }
            catch (Exception ex)
            {
                // A constructor failure is logged, but the user is alerted only when offline;
                // otherwise the page stays up with whatever setup finished before the exception.
                ErrorHandle log = new ErrorHandle();
                log.addError(ex.Source, ex.Message.ToString(), "Error in Login Constructor", ex.HResult);


                if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                {
                    // Not awaited because a constructor cannot await; the alert is queued and the
                    // constructor returns.
                    DisplayAlert("Warning", "Unable to connect to Server. Please check your Internet Connection", "OK");
                }
            }
        }


        /// <summary>
        /// Offline taps only get a warning. Online, the recovery page is pushed only if it is not
        /// already on top of the stack, so repeated taps do not stack copies of it.
        /// </summary>
        private async void ForgetUserName_Tapped(object sender, EventArgs e)
        {
            Analytics.TrackEvent("Tgrt_Tapped");

            if (Connectivity.NetworkAccess != NetworkAccess.Internet)
            {
                await DisplayAlert("Warning", "Unable to connect to Server. Please check your Internet Connection", "OK");
            }
            else
            {
                // The last element of NavigationStack is the page currently on top.
                if (Navigation.NavigationStack[Navigation.NavigationStack.Count - 1].GetType() != typeof(frmForgetUnPw))
                {
                    await Navigation.PushAsync(new frmForgetUnPw());
                }
            }
        }
        /// <summary>
        /// Same pattern as ForgetUserName_Tapped, guarding against a duplicate frmForgetPw instead.
        /// </summary>
        private async void ForgetPassword_Tapped(object sender, EventArgs e)
        {
            Analytics.TrackEvent("Tgr_Tapped");

            if (Connectivity.NetworkAccess != NetworkAccess.Internet)
            {
                await DisplayAlert("Warning", "Unable to connect to Server. Please check your Internet Connection", "OK");
            }
            else
            {
                if (Navigation.NavigationStack[Navigation.NavigationStack.Count - 1].GetType() != typeof(frmForgetPw))
                {
                    await Navigation.PushAsync(new frmForgetPw());
                }
            }
        }

        /// <summary>
        /// Checks run in order: connectivity, then username, then password, each stopping with its
        /// own alert. The server is called only when all three pass.
        /// </summary>
        public async void btnLogin_Clicked(object sender, EventArgs e)
        {
            try
            {
                if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                {
                    await DisplayAlert("Warning", "Unable to connect to Server. Please check your Internet Connection", "OK");
                }
                else if (string.IsNullOrWhiteSpace(txtUserName.Text))
                {
                    await DisplayAlert("Warning", "Please Enter Username ", "OK");
                }
                else if (string.IsNullOrWhiteSpace(txtPassword.Text))
                {
                    await DisplayAlert("Warning", "Please Enter Password", "OK");
                }
                else
                {
                    try
                    {
                        // Start event with empty Status and End Time. Each later branch sends a
                        // second "Login" event with an empty Start Time, a Status and an End Time,
                        // so one attempt appears as a pair.
                        Analytics.TrackEvent("Login", new Dictionary<string, string>
                        {
                            {"UserName",txtUserName.Text },
                            {"Start Time",DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss") },
                            {"Status","" },
                            {"End Time","" }
                        });



                        // A null result is treated as rejected credentials in the else branch
                        // below.
                        var myAuthRetailerResult = await objCommonDA.GET_AUTHENTICATE_RETAILER(txtUserName.Text, txtPassword.Text);

                        if (myAuthRetailerResult != null)
                        {
                            // Convert.ToString turns a null code into an empty string, so null and
                            // blank codes both fall into the warning branch.
                            if (string.IsNullOrWhiteSpace(Convert.ToString(myAuthRetailerResult.Obritia_retailer_cd)))
                            {
                                Analytics.TrackEvent("Login", new Dictionary<string, string>
                                {
                                    {"UserName",txtUserName.Text },
                                    {"Start Time","" },
                                    {"Status","Obritia_retailer_cd null" },
                                    {"End Time",DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss") }
                                });

                                await DisplayAlert("Warning", "Unable to Login. Please enter valid username and password", "OK");
                            }
                            else
                            {
                                // The loading overlay shown here is hidden by the finally blocks
                                // on every exit path.
                                UserDialogs.Instance.ShowLoading();

                                // Only four fields are copied. FIRSTTIMEFLG is normalised to ""
                                // when null or empty so the comparison below cannot throw, but a
                                // null Retailer_nm would throw here and end in the generic "please
                                // try again" alert.
                                clsAuthenticate_Retailer newLoginDetails = new clsAuthenticate_Retailer()
                                {
                                    Obritia_retailer_cd = myAuthRetailerResult.Obritia_retailer_cd.ToString(),
                                    Retailer_nm = myAuthRetailerResult.Retailer_nm.ToString(),
                                    FIRSTTIMEFLG = String.IsNullOrEmpty(myAuthRetailerResult.FIRSTTIMEFLG) ? "" : myAuthRetailerResult.FIRSTTIMEFLG.ToString(),
                                    BR_CD = myAuthRetailerResult.BR_CD

                                };
                                myList.Add(newLoginDetails);
                                // "1" or "" forces a password change. For example, a flag of "0"
                                // goes to the else branch and completes login, while a missing
                                // flag, normalised to "", is treated like "1".
                                if (newLoginDetails.FIRSTTIMEFLG.ToString() == "1" || newLoginDetails.FIRSTTIMEFLG.ToString() == "")
                                {
                                    Analytics.TrackEvent("Login", new Dictionary<string, string>
                                    {
                                        {"UserName",txtUserName.Text },
                                        {"Start Time","" },
                                        {"Status","Go to Password Change View" },
                                        {"End Time",DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss") }
                                    });

                                    // On this path only the retailer code is stored in
                                    // GlobalClass. Nothing is saved to the local database and the
                                    // session fields stay unset.
                                    GlobalClass.PasswordChangeRetailerCode = newLoginDetails.Obritia_retailer_cd.ToString();
                                    await Navigation.PushAsync(new frmChangePassword());
                                }
                                else
                                {
                                    // The local database object is disposed right after saving the
                                    // user, via using.
                                    using (CreateNewDB App_Db = new CreateNewDB())
                                    {
                                        App_Db.Save_User_Info(newLoginDetails);
                                    }

                                    // Session values go into GlobalClass before MasterPage is
                                    // created, so they are already set when it is built.
                                    GlobalClass.Retailer_code = newLoginDetails.Obritia_retailer_cd.ToString();
                                    GlobalClass.Retailer_name = newLoginDetails.Retailer_nm.ToString();
                                    GlobalClass.Br_cd = newLoginDetails.BR_CD;
                                    
                                    // Connectivity is checked again because it may have dropped
                                    // during authentication. If offline, the activity log is
                                    // skipped but login still completes.
                                    if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                                    {
                                        // The device identifier from Plugin.DeviceInfo is sent
                                        // with the device type and retailer code.
                                        await objCommonDA.brilerel_user_activity_log(GlobalClass.deviceType, "Login",
                                        GlobalClass.Retailer_code, Plugin.DeviceInfo.CrossDeviceInfo.Current.Id);
                                    }

                                    Analytics.TrackEvent("Login", new Dictionary<string, string>
                                    {
                                    {"UserName",txtUserName.Text },
                                    {"Start Time","" },
                                        {"Status","Go to Drawer Root Page" },
                                        {"End Time",DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss") }
                                    });
                                    // Replacing MainPage discards the whole navigation stack,
                                    // including this login page.
                                    Application.Current.MainPage = new MasterPage();
                                }
                            }
                        }


                        else
                        {
                            // A null result from the service means the server rejected the
                            // credentials.
                            Analytics.TrackEvent("Login", new Dictionary<string, string>
                                    {
                                        {"UserName",txtUserName.Text },
                                        {"Start Time","" },
                                        {"Status","Not valid username or password" },
                                        {"End Time",DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss") }
                                    });

                            await DisplayAlert("Warning", "Unable to Login. Please enter valid username/password", "OK");
                        }
                    }
                    catch (HttpRequestException httpEx)
                    {
                        Analytics.TrackEvent("Login", new Dictionary<string, string>
                                    {
                                        {"UserName",txtUserName.Text },
                                        {"Start Time","" },
                                        {"Status",httpEx.Message.ToString() },
                                        {"End Time",DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss") }
                                    });

                        await DisplayAlert("Warning", "Unable to connect to Server. Please check your Internet Connection", "OK");
                        return;
                    }
                    catch (Exception ex)
                    {
                        Analytics.TrackEvent("Login", new Dictionary<string, string>
                                    {
                                        {"UserName",txtUserName.Text },
                                        {"Start Time","" },
                                        {"Status",ex.Message.ToString() },
                                        {"End Time",DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss") }
                                    });

                        ErrorHandle log = new ErrorHandle();
                        log.addError(ex.Source, ex.Message.ToString(), "Error in Login Button Event", ex.HResult, null, txtUserName.Text.ToString());
                        UserDialogs.Instance.HideLoading();
                        await DisplayAlert("Warning", "Unable to Login. Please try again", "OK");
                    }
                    finally
                    {
                        UserDialogs.Instance.HideLoading();
                        buttonLogin.IsEnabled = true;
                    }
                }
            }
            catch (Exception ex)
            {
                Analytics.TrackEvent("Login", new Dictionary<string, string>
                                    {
                                        {"UserName",txtUserName.Text },
                                        {"Start Time","" },
                                        {"Status",ex.Message.ToString() },
                                        {"End Time",DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss") }
                                    });

                ErrorHandle log = new ErrorHandle();
                log.addError(ex.Source, ex.Message.ToString(), "Error in Login Button Event", ex.HResult, null, txtUserName.Text.ToString());
            }
            finally
            {
                // Hides the overlay once more in case the exception escaped before the inner
                // finally ran.
                UserDialogs.Instance.HideLoading();
            }
        }


        /// <summary>
        /// Wraps the same authentication call with its own loading overlay. Any exception is turned
        /// into null, so a caller cannot tell a failure from rejected credentials.
        /// </summary>
        async Task<clsAuthenticate_Retailer> GetLoginData(string user_name, string password)
        {
            try
            {

                UserDialogs.Instance.ShowLoading();
                clsAuthenticate_Retailer objWelcome = await objCommonDA.GET_AUTHENTICATE_RETAILER(user_name, password);
                UserDialogs.Instance.HideLoading();
                return objWelcome;
            }
            catch (Exception)
            {
                UserDialogs.Instance.HideLoading();
                return null;

            }
        }



        /// <summary>
        /// Returning true consumes the back press so the platform does not pop or close anything
        /// itself. The confirm dialog does not block, so the user's choice is handled in
        /// ConfirmLogout.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {

            var Confirmconfig = new ConfirmConfig();


            Confirmconfig.UseYesNo();
            Confirmconfig.SetTitle("Retailer Rewards Club");
            Confirmconfig.Message = "Are you sure you want to exit the application?";

            // The dialog calls OnAction with true for Yes and false for No.
            Confirmconfig.OnAction = ConfirmLogout;
            UserDialogs.Instance.Confirm(Confirmconfig);

            return true;
        }
        /// <summary>
        /// Acts only on Yes: it resolves the platform's ICloseApplication implementation through
        /// DependencyService and closes the app. On No nothing happens and the login page stays.
        /// </summary>
        void ConfirmLogout(bool IsConfirmed)
        {
            if (IsConfirmed)
            {
                ICloseApplication closer = DependencyService.Get<ICloseApplication>();
                closer.CloseApp();
            }
        }
    }
}
