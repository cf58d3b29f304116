/*
 * Builds the page in code: labels bound to AddressData fields, a hidden shop photo, two tappable
 * radio options and a hidden map.
 */
using FenraRen.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Maps;

namespace FenraRen.Views
{
    public partial class KYCPage : ContentPage
    {
        Image imgShopPhoto, emptySORadioBtn, filledSORadioBtn, emptyManualRadioBtn, filledManualRadioBtn;
        StackLayout SOStk, ManualStk, mapStk;
        Label SOLbl, ManualLbl;
        Map customMap;

        private void InitializeComponent()
        {
            BindingContext = new KYCViewModel();
            Title = "KYC Details";

            GridLength laborR = new GridLengthTypeConverter().ConvertFromInvariantString("Auto") as GridLength? ?? new GridLength(10);

            ScrollView scrollView = new ScrollView();
            Grid grdAddresList = new Grid();
            grdAddresList.Padding = new Thickness(10, 0, 10, 5);

            RowDefinition rd1 = new RowDefinition();
            rd1.Height = laborR;
            grdAddresList.RowDefinitions.Add(rd1);
            RowDefinition rd2 = new RowDefinition();
            rd2.Height = laborR;
            grdAddresList.RowDefinitions.Add(rd2);
            RowDefinition rd3 = new RowDefinition();
            rd3.Height = laborR;
            grdAddresList.RowDefinitions.Add(rd3);
            RowDefinition rd4 = new RowDefinition();
            rd4.Height = laborR;
            grdAddresList.RowDefinitions.Add(rd4);
            RowDefinition rd5 = new RowDefinition();
            rd5.Height = laborR;
            grdAddresList.RowDefinitions.Add(rd5);
            RowDefinition rd6 = new RowDefinition();
            rd6.Height = laborR;
            grdAddresList.RowDefinitions.Add(rd6);
            RowDefinition rd7 = new RowDefinition();
            rd7.Height = laborR;
            grdAddresList.RowDefinitions.Add(rd7);
            RowDefinition rd8 = new RowDefinition();
            rd8.Height = laborR;
            grdAddresList.RowDefinitions.Add(rd8);
            RowDefinition rd9 = new RowDefinition();
            rd9.Height = laborR;
            grdAddresList.RowDefinitions.Add(rd9);
            RowDefinition rd10 = new RowDefinition();
            rd10.Height = laborR;
            grdAddresList.RowDefinitions.Add(rd10);
            RowDefinition rd11 = new RowDefinition();
            rd11.Height = laborR;
            grdAddresList.RowDefinitions.Add(rd11);
            RowDefinition rd12 = new RowDefinition();
            rd12.Height = laborR;
            grdAddresList.RowDefinitions.Add(rd12);
            RowDefinition rd13 = new RowDefinition();
            rd13.Height = laborR;
            grdAddresList.RowDefinitions.Add(rd13);
            RowDefinition rd14 = new RowDefinition();
            rd14.Height = laborR;
            grdAddresList.RowDefinitions.Add(rd14);
            RowDefinition rd15 = new RowDefinition();
            rd15.Height = laborR;
            grdAddresList.RowDefinitions.Add(rd15);
            RowDefinition rd16 = new RowDefinition();
            rd16.Height = new GridLength(1, GridUnitType.Star);
            grdAddresList.RowDefinitions.Add(rd16);

            ColumnDefinition cd1 = new ColumnDefinition();
            cd1.Width = new GridLength(1.8, GridUnitType.Star);
            grdAddresList.ColumnDefinitions.Add(cd1);
            ColumnDefinition cd2 = new ColumnDefinition();
            cd2.Width = new GridLength(1, GridUnitType.Star);
            grdAddresList.ColumnDefinitions.Add(cd2);
            ColumnDefinition cd3 = new ColumnDefinition();
            cd3.Width = new GridLength(1, GridUnitType.Star);
            grdAddresList.ColumnDefinitions.Add(cd3);
            ColumnDefinition cd4 = new ColumnDefinition();
            cd4.Width = new GridLength(1, GridUnitType.Star);
            grdAddresList.ColumnDefinitions.Add(cd4);

            imgShopPhoto = new Image()
            {
                Margin = new Thickness(0),
                Aspect = Aspect.AspectFit,
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HeightRequest = 200,
                IsVisible =false
            };
            grdAddresList.Children.Add(imgShopPhoto, 0, 0);
            Grid.SetColumnSpan(imgShopPhoto, 4);

            Label lblFrmNmK = new Label() { Text = "Shop Photo", TextColor = Color.FromHex("#006CB5"), FontSize = 12, HorizontalOptions = LayoutOptions.CenterAndExpand, FontAttributes = FontAttributes.Bold };
            grdAddresList.Children.Add(lblFrmNmK, 0, 1);
            Grid.SetColumnSpan(lblFrmNmK, 4);

            Label lblFrmNmK1 = new Label() { Text = "Firm Name: ", HorizontalTextAlignment = TextAlignment.Start, HorizontalOptions = LayoutOptions.Start, Style = (Style)Application.Current.Resources["ListKeyLabel_Style"] };
            grdAddresList.Children.Add(lblFrmNmK1, 0, 2);
            Label lblFrmNmV1 = new Label() { HorizontalTextAlignment = TextAlignment.Start, HorizontalOptions = LayoutOptions.StartAndExpand, Style = (Style)Application.Current.Resources["ListValueLabel_Style"], LineBreakMode = LineBreakMode.WordWrap };
            lblFrmNmV1.SetBinding(Label.TextProperty, "AddressData.OBRITIA_RETAILER_CD");
            grdAddresList.Children.Add(lblFrmNmV1, 1, 2);
            Grid.SetColumnSpan(lblFrmNmV1, 3);

            Label lblFrmKeyK = new Label() { Text = "Proprietor Name: ", HorizontalTextAlignment = TextAlignment.Start, HorizontalOptions = LayoutOptions.Start, Style = (Style)Application.Current.Resources["ListKeyLabel_Style"] };
            grdAddresList.Children.Add(lblFrmKeyK, 0, 3);
            Label lblFrmKeyV = new Label() { HorizontalTextAlignment = TextAlignment.Start, HorizontalOptions = LayoutOptions.StartAndExpand, Style = (Style)Application.Current.Resources["ListValueLabel_Style"], LineBreakMode = LineBreakMode.WordWrap};
            lblFrmKeyV.SetBinding(Label.TextProperty, "AddressData.CONTACT_PERSON");
            grdAddresList.Children.Add(lblFrmKeyV, 1, 3);
            Grid.SetColumnSpan(lblFrmKeyV, 3);

            Label lblAdd1K = new Label() { Text = "Current Address: ", HorizontalTextAlignment = TextAlignment.Start, HorizontalOptions = LayoutOptions.Start, Style = (Style)Application.Current.Resources["ListKeyLabel_Style"] };
            grdAddresList.Children.Add(lblAdd1K, 0, 4);
            Label lblAdd1V = new Label() { HorizontalTextAlignment = TextAlignment.Start, HorizontalOptions = LayoutOptions.StartAndExpand, Style = (Style)Application.Current.Resources["ListValueLabel_Style"], LineBreakMode = LineBreakMode.WordWrap };
            lblAdd1V.SetBinding(Label.TextProperty, "AddressData.ADDRESS1");
            grdAddresList.Children.Add(lblAdd1V, 1, 4);
            Grid.SetColumnSpan(lblAdd1V, 3);

            Label lblStateK = new Label() { Text = "State: ", HorizontalTextAlignment = TextAlignment.Start, HorizontalOptions = LayoutOptions.Start, Style = (Style)Application.Current.Resources["ListKeyLabel_Style"] };
            grdAddresList.Children.Add(lblStateK, 0, 5);
            Label lblStateV = new Label() { HorizontalTextAlignment = TextAlignment.Start, HorizontalOptions = LayoutOptions.StartAndExpand, Style = (Style)Application.Current.Resources["ListValueLabel_Style"], LineBreakMode = LineBreakMode.WordWrap };
            lblStateV.SetBinding(Label.TextProperty, "AddressData.STATE");
            grdAddresList.Children.Add(lblStateV, 1, 5);
            Grid.SetColumnSpan(lblStateV, 3);

            Label lblCityK = new Label() { Text = "City: ", HorizontalTextAlignment = TextAlignment.Start, HorizontalOptions = LayoutOptions.Start, Style = (Style)Application.Current.Resources["ListKeyLabel_Style"] };
            grdAddresList.Children.Add(lblCityK, 0, 6);
            Label lblCityV = new Label() { HorizontalTextAlignment = TextAlignment.Start, HorizontalOptions = LayoutOptions.StartAndExpand, Style = (Style)Application.Current.Resources["ListValueLabel_Style"], LineBreakMode = LineBreakMode.WordWrap };
            lblCityV.SetBinding(Label.TextProperty, "AddressData.CITY");
            grdAddresList.Children.Add(lblCityV, 1, 6);

            Label lblPinK = new Label() { Text = "Pincode: ", HorizontalTextAlignment = TextAlignment.End, HorizontalOptions = LayoutOptions.End, Style = (Style)Application.Current.Resources["ListKeyLabel_Style"] };
            grdAddresList.Children.Add(lblPinK, 2, 6);
            Label lblPinV = new Label() { HorizontalTextAlignment = TextAlignment.Start, HorizontalOptions = LayoutOptions.StartAndExpand, Style = (Style)Application.Current.Resources["ListValueLabel_Style"], LineBreakMode = LineBreakMode.WordWrap };
            lblPinV.SetBinding(Label.TextProperty, "AddressData.PINCODE");
            grdAddresList.Children.Add(lblPinV, 3, 6);

            Label lblCuntK = new Label() { Text = "Registered Mob. No.: ", HorizontalTextAlignment = TextAlignment.Start, HorizontalOptions = LayoutOptions.Start, Style = (Style)Application.Current.Resources["ListKeyLabel_Style"] };
            grdAddresList.Children.Add(lblCuntK, 0, 7);
            Label LblCuntV = new Label() { HorizontalTextAlignment = TextAlignment.Start, HorizontalOptions = LayoutOptions.StartAndExpand, Style = (Style)Application.Current.Resources["ListValueLabel_Style"], LineBreakMode = LineBreakMode.WordWrap };
            LblCuntV.SetBinding(Label.TextProperty, "AddressData.CONTACT_MOBILE_NO");
            grdAddresList.Children.Add(LblCuntV, 1, 7);
            Grid.SetColumnSpan(LblCuntV, 3);

            Label lblWhatsAppK = new Label() { Text = "Whatsapp No.: ", HorizontalTextAlignment = TextAlignment.Start, HorizontalOptions = LayoutOptions.Start, Style = (Style)Application.Current.Resources["ListKeyLabel_Style"] };
            grdAddresList.Children.Add(lblWhatsAppK, 0, 8);
            Label lblWhatsAppV = new Label() { HorizontalTextAlignment = TextAlignment.Start, HorizontalOptions = LayoutOptions.StartAndExpand, Style = (Style)Application.Current.Resources["ListValueLabel_Style"], LineBreakMode = LineBreakMode.WordWrap };
            lblWhatsAppV.SetBinding(Label.TextProperty, "AddressData.WHATSAPP_NO");
            grdAddresList.Children.Add(lblWhatsAppV, 1, 8);
            Grid.SetColumnSpan(lblWhatsAppV, 3);

            Label lblEmailK = new Label() { Text = "Email: ", HorizontalTextAlignment = TextAlignment.Start, HorizontalOptions = LayoutOptions.Start, Style = (Style)Application.Current.Resources["ListKeyLabel_Style"] };
            grdAddresList.Children.Add(lblEmailK, 0, 9);
            Label lblEmailV = new Label() { HorizontalTextAlignment = TextAlignment.Start, HorizontalOptions = LayoutOptions.StartAndExpand, Style = (Style)Application.Current.Resources["ListValueLabel_Style"], LineBreakMode = LineBreakMode.WordWrap };
            lblEmailV.SetBinding(Label.TextProperty, "AddressData.EMAIL");
            grdAddresList.Children.Add(lblEmailV, 1, 9);
            Grid.SetColumnSpan(lblEmailV, 3);

            Label lblBirthDtK = new Label() { Text = "Birth Date: ", HorizontalTextAlignment = TextAlignment.Start, HorizontalOptions = LayoutOptions.Start, Style = (Style)Application.Current.Resources["ListKeyLabel_Style"] };
            grdAddresList.Children.Add(lblBirthDtK, 0, 10);
            Label lblBirthDtV = new Label() { HorizontalTextAlignment = TextAlignment.Start, HorizontalOptions = LayoutOptions.StartAndExpand, Style = (Style)Application.Current.Resources["ListValueLabel_Style"], LineBreakMode = LineBreakMode.WordWrap };
            lblBirthDtV.SetBinding(Label.TextProperty, "AddressData.BIRTH_DT");
            grdAddresList.Children.Add(lblBirthDtV, 1, 10);
            Grid.SetColumnSpan(lblBirthDtV, 3);

            Label lblMomNmK = new Label() { Text = "Mother/Spouse Nm: ", HorizontalTextAlignment = TextAlignment.Start, HorizontalOptions = LayoutOptions.Start, Style = (Style)Application.Current.Resources["ListKeyLabel_Style"] };
            grdAddresList.Children.Add(lblMomNmK, 0, 11);
            Label lblMomNmV = new Label() { HorizontalTextAlignment = TextAlignment.Start, HorizontalOptions = LayoutOptions.StartAndExpand, Style = (Style)Application.Current.Resources["ListValueLabel_Style"], LineBreakMode = LineBreakMode.WordWrap };
            lblMomNmV.SetBinding(Label.TextProperty, "AddressData.MOTHER_SPOUSE_NM");
            grdAddresList.Children.Add(lblMomNmV, 1, 11);
            Grid.SetColumnSpan(lblMomNmV, 3);

            Label lblPanK = new Label() { Text = "Pan No.: ", HorizontalTextAlignment = TextAlignment.Start, HorizontalOptions = LayoutOptions.Start, Style = (Style)Application.Current.Resources["ListKeyLabel_Style"] };
            grdAddresList.Children.Add(lblPanK, 0, 12);
            Label lblPanV = new Label() { HorizontalTextAlignment = TextAlignment.Start, HorizontalOptions = LayoutOptions.StartAndExpand, Style = (Style)Application.Current.Resources["ListValueLabel_Style"], LineBreakMode = LineBreakMode.WordWrap };
            lblPanV.SetBinding(Label.TextProperty, "AddressData.PAN");
            grdAddresList.Children.Add(lblPanV, 1, 12);
            Grid.SetColumnSpan(lblPanV, 3);

            Label lblGSTIK = new Label() { Text = "GST No.: ", HorizontalTextAlignment = TextAlignment.Start, HorizontalOptions = LayoutOptions.Start, Style = (Style)Application.Current.Resources["ListKeyLabel_Style"] };
            grdAddresList.Children.Add(lblGSTIK, 0, 13);
            Label lblGSTIV = new Label() { HorizontalTextAlignment = TextAlignment.Start, HorizontalOptions = LayoutOptions.StartAndExpand, Style = (Style)Application.Current.Resources["ListValueLabel_Style"], LineBreakMode = LineBreakMode.WordWrap };
            lblGSTIV.SetBinding(Label.TextProperty, "AddressData.GST");
            grdAddresList.Children.Add(lblGSTIV, 1, 13);
            Grid.SetColumnSpan(lblGSTIV, 3);


            StackLayout staffStacK = new StackLayout
            {
                Margin = new Thickness(0),
                Orientation = StackOrientation.Horizontal,
            };
            grdAddresList.Children.Add(staffStacK, 0, 14);
            Grid.SetColumnSpan(staffStacK, 4);

            SOStk = new StackLayout
            {
                Margin = new Thickness(0),
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Center,
            };
            TapGestureRecognizer tapGestureRecognizerSO = new TapGestureRecognizer();
            tapGestureRecognizerSO.Tapped += TapGestureRecognizer_Tapped;
            SOStk.GestureRecognizers.Add(tapGestureRecognizerSO);
            staffStacK.Children.Add(SOStk);

            emptySORadioBtn = new Image();
            emptySORadioBtn.HorizontalOptions = LayoutOptions.Start;
            emptySORadioBtn.Source = "ic_empty_org_radio_btn.png";
            emptySORadioBtn.HeightRequest = 30;
            emptySORadioBtn.WidthRequest = 30;
            SOStk.Children.Add(emptySORadioBtn);

            filledSORadioBtn = new Image();
            filledSORadioBtn.HorizontalOptions = LayoutOptions.Start;
            filledSORadioBtn.Source = "ic_filled_org_radio_btn.png";
            filledSORadioBtn.HeightRequest = 30;
            filledSORadioBtn.WidthRequest = 30;
            SOStk.Children.Add(filledSORadioBtn);

            SOLbl = new Label { Text = "Confirmed Address", Style = (Style)Application.Current.Resources["ListValueLabel_Style"], VerticalOptions = LayoutOptions.Center, VerticalTextAlignment = TextAlignment.Center};
            SOStk.Children.Add(SOLbl);

            ManualStk = new StackLayout
            {
                Margin = new Thickness(0),
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Center
            };
            TapGestureRecognizer tapGestureRecognizerMan = new TapGestureRecognizer();
            tapGestureRecognizerMan.Tapped += TapGestureRecognizer_Tapped_1;
            ManualStk.GestureRecognizers.Add(tapGestureRecognizerMan);
            staffStacK.Children.Add(ManualStk);

            emptyManualRadioBtn = new Image();
            emptyManualRadioBtn.HorizontalOptions = LayoutOptions.Start;
            emptyManualRadioBtn.Source = "ic_empty_org_radio_btn.png";
            emptyManualRadioBtn.HeightRequest = 30;
            emptyManualRadioBtn.WidthRequest = 30;
            ManualStk.Children.Add(emptyManualRadioBtn);

            filledManualRadioBtn = new Image();
            filledManualRadioBtn.HorizontalOptions = LayoutOptions.Start;
            filledManualRadioBtn.Source = "ic_filled_org_radio_btn.png";
            filledManualRadioBtn.HeightRequest = 30;
            filledManualRadioBtn.WidthRequest = 30;
            ManualStk.Children.Add(filledManualRadioBtn);

            ManualLbl = new Label { Text = "Change Address" , Style = (Style)Application.Current.Resources["ListValueLabel_Style"], VerticalOptions = LayoutOptions.Center, VerticalTextAlignment = TextAlignment.Center };
            ManualStk.Children.Add(ManualLbl);

            mapStk = new StackLayout()
            {
                Margin = new Thickness(0),
                Orientation = StackOrientation.Vertical,
                IsVisible = false,
                BackgroundColor = Color.DarkGray,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(5)
            };
            grdAddresList.Children.Add(mapStk, 0, 15);
            Grid.SetColumnSpan(mapStk, 4);


            customMap = new Map
            {
                HeightRequest = 140,
                MapType = MapType.Street,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                IsShowingUser = true,
                WidthRequest = 170,
            };
            mapStk.Children.Add(customMap);

            scrollView.Content = grdAddresList;
            Content = scrollView;
        }
    }
}
