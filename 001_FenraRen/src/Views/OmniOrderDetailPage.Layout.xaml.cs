/*
 * Builds the order detail page in code as a scrolling 13-row, two-column grid. The grid holds an
 * order summary frame, the product list, and invoice and delivery input controls, most of which
 * start hidden. Fields keep references to these controls, whose events are wired to handlers of
 * this class, and bindings read OmniOrderDetailViewModel properties.
 */
using FenraRen.Custom;
using FenraRen.Interface;
using FenraRen.Models;
using FenraRen.ValueConverter;
using FenraRen.ViewModels;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace FenraRen.Views
{
    public partial class OmniOrderDetailPage : ContentPage
    {
        OmniOrderDetailViewModel vm;
        List<WebOrder> webOrder;
        List<byte[]> images;

        Label cancelledLbl;
        Label orderSummLbl;
        Label gstnNotesLbl;
        Label gstLbl;
        Label gstTxt;
        Label orderDetailsLbl;
        Frame orderDetailsFrame;
        CustomListView ProductListView;
        Label secretLbl;
        Entry secretEntry;
        Button secretBtn;
        Label invoiceNoLbl;
        Entry invoiceEntry;
        Label invoiceDtLbl;
        StackLayout invoiceDtTimePicker;
        DatePicker invoiceDtPicker;
        TimePicker invoiceTimePicker;
        ImageButton invoiceUploadBtn;
        Label invoiceUploadLbl;
        Label imgDocName;
        TapGestureRecognizer docNameGesture;
        Image imgDocPhoto;
        TapGestureRecognizer docPhotoGesture;
        Label uploadNoteLbl;
        Button confirmBtn;

        public OmniOrderDetailPage()
        {
            vm = new OmniOrderDetailViewModel();
            InitializeComponent();
            // Replaces the view model that InitializeComponent assigned, so all bindings resolve
            // against vm.
            BindingContext = vm;
        }

        private void InitializeComponent()
        {
            var linkValueConverter = new LinkValueConverter();
            Resources = new ResourceDictionary();
            Resources.Add("LinkValueConverter", linkValueConverter);
            Title = "Web Order Delivery Details";
            BindingContext = new OmniOrderDetailViewModel();

            var mainGrid = new Grid { Padding = new Thickness(10), RowSpacing = 6 };
            for (int row = 0; row < 13; row++)
                mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            cancelledLbl = new Label
            {
                Text = "Order will be cancelled in: ",
                HorizontalTextAlignment = TextAlignment.Start,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Style = FindStyle("ListKeyLabel_Style"),
                TextColor = Color.Black
            };
            Place(mainGrid, cancelledLbl, 0, 0);

            orderSummLbl = new Label
            {
                HorizontalTextAlignment = TextAlignment.End,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Style = FindStyle("ListKeyLabel_Style"),
                FontAttributes = FontAttributes.Bold,
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                TextColor = Color.Red
            };
            Place(mainGrid, orderSummLbl, 0, 1);

            gstnNotesLbl = new Label
            {
                LineBreakMode = LineBreakMode.WordWrap,
                Text = "Note: 1. Please bill order under the given GSTN Details Only",
                HorizontalTextAlignment = TextAlignment.Start,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Style = FindStyle("ListKeyLabel_Style"),
                TextColor = Color.Black,
                FontAttributes = FontAttributes.Bold
            };
            Place(mainGrid, gstnNotesLbl, 1, 0, 2);

            var orderSummaryTitle = new Label
            {
                LineBreakMode = LineBreakMode.WordWrap,
                Text = "Order Summary",
                HorizontalTextAlignment = TextAlignment.Start,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Style = FindStyle("ListKeyLabel_Style"),
                TextColor = Color.Black
            };
            Place(mainGrid, orderSummaryTitle, 2, 0, 2);

            var summaryFrame = new Frame
            {
                Padding = new Thickness(8),
                CornerRadius = 7f,
                HasShadow = true,
                BackgroundColor = Color.White
            };
            var summaryGrid = new Grid { RowSpacing = 6 };
            for (int row = 0; row < 6; row++)
                summaryGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            summaryGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            summaryGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });

            var orderNoKey = CreateDetailLabel(0, 0);
            orderNoKey.Text = "Order No.: ";
            summaryGrid.Children.Add(orderNoKey);
            var orderNoValue = CreateDetailLabel(0, 1);
            orderNoValue.SetBinding(Label.TextProperty, "OrderDetails.order_number");
            summaryGrid.Children.Add(orderNoValue);

            var orderValueKey = CreateDetailLabel(1, 0);
            orderValueKey.Text = "Order Value: ";
            summaryGrid.Children.Add(orderValueKey);
            var orderValueValue = CreateDetailLabel(1, 1);
            orderValueValue.SetBinding(Label.TextProperty, "OrderDetails.order_amt");
            summaryGrid.Children.Add(orderValueValue);

            var customerKey = CreateDetailLabel(2, 0);
            customerKey.Text = "Customer Name: ";
            summaryGrid.Children.Add(customerKey);
            var customerValue = CreateDetailLabel(2, 1);
            customerValue.SetBinding(Label.TextProperty, "OrderDetails.consumer_nm");
            summaryGrid.Children.Add(customerValue);

            var contactKey = CreateDetailLabel(3, 0);
            contactKey.Text = "Contact No.: ";
            summaryGrid.Children.Add(contactKey);
            var contactValue = CreateDetailLabel(3, 1);
            contactValue.SetBinding(Label.TextProperty, "OrderDetails.mobile_number");
            summaryGrid.Children.Add(contactValue);

            var bottomMargin = new Thickness(0, 0, 0, 5);

            var addressKey = CreateDetailLabel(4, 0);
            addressKey.Margin = bottomMargin;
            addressKey.Text = "Address: ";
            summaryGrid.Children.Add(addressKey);
            var addressValue = CreateDetailLabel(4, 1);
            addressValue.Margin = bottomMargin;
            addressValue.SetBinding(Label.TextProperty, "OrderDetails.full_address");
            summaryGrid.Children.Add(addressValue);

            gstLbl = CreateDetailLabel(5, 0);
            gstLbl.Margin = bottomMargin;
            gstLbl.Text = "GSTN Number: ";
            gstLbl.SetBinding(VisualElement.IsVisibleProperty, new Binding("OrderDetails.gstn_number", converter: linkValueConverter));
            summaryGrid.Children.Add(gstLbl);
            gstTxt = CreateDetailLabel(5, 1);
            gstTxt.Margin = bottomMargin;
            gstTxt.SetBinding(Label.TextProperty, "OrderDetails.gstn_number");
            gstTxt.SetBinding(VisualElement.IsVisibleProperty, new Binding("OrderDetails.gstn_number", converter: linkValueConverter));
            summaryGrid.Children.Add(gstTxt);

            var companyKey = CreateDetailLabel(6, 0);
            companyKey.Margin = bottomMargin;
            companyKey.Text = "Company Name: ";
            summaryGrid.Children.Add(companyKey);
            var companyValue = CreateDetailLabel(6, 1);
            companyValue.Margin = bottomMargin;
            companyValue.SetBinding(Label.TextProperty, "OrderDetails.company_name");
            summaryGrid.Children.Add(companyValue);

            summaryFrame.Content = summaryGrid;
            Place(mainGrid, summaryFrame, 3, 0, 2);

            orderDetailsLbl = new Label
            {
                LineBreakMode = LineBreakMode.WordWrap,
                Text = "Order Item Details: ",
                HorizontalTextAlignment = TextAlignment.Start,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Style = FindStyle("ListKeyLabel_Style"),
                TextColor = Color.Black
            };
            Place(mainGrid, orderDetailsLbl, 4, 0, 2);

            orderDetailsFrame = new Frame
            {
                Padding = new Thickness(8),
                CornerRadius = 7f,
                HasShadow = true,
                BackgroundColor = Color.White,
                VerticalOptions = LayoutOptions.Start
            };
            ProductListView = new CustomListView
            {
                VerticalOptions = LayoutOptions.Start,
                SeparatorColor = Color.FromHex("#F3794B"),
                HasUnevenRows = true,
                HeightRequest = 300,
                ItemTemplate = new DataTemplate(LoadOrderItemTemplate)
            };
            orderDetailsFrame.Content = ProductListView;
            Place(mainGrid, orderDetailsFrame, 5, 0, 2);

            secretLbl = new Label
            {
                IsVisible = false,
                Text = "Enter Secret Code: ",
                FontSize = 12,
                TextColor = Color.Black
            };
            Place(mainGrid, secretLbl, 6, 0, 2);

            secretEntry = new Entry
            {
                IsVisible = false,
                FontSize = 12,
                MaxLength = 4
            };
            secretEntry.SetBinding(Entry.TextProperty, "DeliverySecretCode");
            Place(mainGrid, secretEntry, 7, 0);

            secretBtn = new Button
            {
                IsVisible = false,
                FontSize = 12,
                Text = "Re-Generate Secret Code",
                HeightRequest = 50,
                BackgroundColor = Color.Green,
                TextColor = Color.White,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            secretBtn.Clicked += SecretBtn_Clicked;
            Place(mainGrid, secretBtn, 7, 1);

            invoiceNoLbl = new Label
            {
                IsVisible = false,
                Text = "Invoice Number: ",
                Style = FindStyle("ListKeyLabel_Style"),
                VerticalOptions = LayoutOptions.Center
            };
            Place(mainGrid, invoiceNoLbl, 8, 0);

            invoiceEntry = new Entry
            {
                IsVisible = false,
                Placeholder = "Enter Invoice No.",
                VerticalOptions = LayoutOptions.Center,
                FontSize = 12
            };
            invoiceEntry.SetBinding(Entry.TextProperty, "DeliveryInvoiceNo");
            Place(mainGrid, invoiceEntry, 8, 1);

            invoiceDtLbl = new Label
            {
                IsVisible = false,
                Text = "Invoice Date: ",
                Style = FindStyle("ListKeyLabel_Style"),
                VerticalOptions = LayoutOptions.Center
            };
            Place(mainGrid, invoiceDtLbl, 9, 0);

            invoiceDtTimePicker = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                IsVisible = false,
                VerticalOptions = LayoutOptions.Center
            };
            invoiceDtPicker = new DatePicker { FontSize = 12 };
            invoiceDtTimePicker.Children.Add(invoiceDtPicker);
            invoiceTimePicker = new TimePicker { Format = "hh:mm:tt", FontSize = 12 };
            invoiceDtTimePicker.Children.Add(invoiceTimePicker);
            Place(mainGrid, invoiceDtTimePicker, 9, 1);

            var uploadLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.Center
            };
            invoiceUploadBtn = new ImageButton
            {
                IsVisible = false,
                Source = "upload.png",
                BackgroundColor = Color.Transparent,
                VerticalOptions = LayoutOptions.Center,
                HeightRequest = 25,
                WidthRequest = 25
            };
            invoiceUploadBtn.Clicked += TapGestureRecognizer_Tapped;
            uploadLayout.Children.Add(invoiceUploadBtn);
            invoiceUploadLbl = new Label
            {
                IsVisible = false,
                Text = "Upload Invoice Copy: ",
                TextDecorations = TextDecorations.Underline,
                Style = FindStyle("ListValueLabel_Style"),
                VerticalOptions = LayoutOptions.Center,
                FontAttributes = FontAttributes.Bold
            };
            var uploadGesture = new TapGestureRecognizer();
            uploadGesture.Tapped += TapGestureRecognizer_Tapped;
            invoiceUploadLbl.GestureRecognizers.Add(uploadGesture);
            uploadLayout.Children.Add(invoiceUploadLbl);
            Place(mainGrid, uploadLayout, 10, 0);

            imgDocName = new Label
            {
                LineBreakMode = LineBreakMode.WordWrap,
                IsVisible = false,
                Style = FindStyle("ListKeyLabel_Style"),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                TextColor = Color.FromHex("#0000EE"),
                VerticalOptions = LayoutOptions.Center,
                TextDecorations = TextDecorations.Underline
            };
            docNameGesture = new TapGestureRecognizer();
            docNameGesture.Tapped += docNameGesture_Tapped;
            imgDocName.GestureRecognizers.Add(docNameGesture);
            Place(mainGrid, imgDocName, 10, 1);

            imgDocPhoto = new Image
            {
                IsVisible = false,
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HeightRequest = 60,
                WidthRequest = 60
            };
            docPhotoGesture = new TapGestureRecognizer();
            docPhotoGesture.Tapped += docPhotoGesture_Tapped;
            imgDocPhoto.GestureRecognizers.Add(docPhotoGesture);
            Place(mainGrid, imgDocPhoto, 10, 1);

            uploadNoteLbl = new Label
            {
                IsVisible = false,
                VerticalOptions = LayoutOptions.Start,
                Style = FindStyle("ListKeyLabel_Style"),
                TextColor = Color.Red,
                FontAttributes = FontAttributes.Bold,
                Text = "Note: Supported file formats for invoice copy upload are .jpg, .png, .pdf"
            };
            Place(mainGrid, uploadNoteLbl, 11, 0, 2);

            confirmBtn = new Button
            {
                Text = "Confirm Delivery",
                FontSize = 12,
                IsVisible = false,
                BackgroundColor = Color.FromHex("#EC5925"),
                TextColor = Color.White
            };
            confirmBtn.Clicked += ConfirmBtn_Clicked;
            Place(mainGrid, confirmBtn, 12, 0, 2);

            Content = new ScrollView { Content = mainGrid };
        }

        /// <summary>
        /// Sets the label's row and column but does not add it; the caller adds it to a grid.
        /// Column 0 gets the key style and start alignment, and any other column gets the value
        /// style and start-and-expand.
        /// </summary>
        Label CreateDetailLabel(int row, int column)
        {
            var label = new Label
            {
                LineBreakMode = LineBreakMode.WordWrap,
                HorizontalTextAlignment = TextAlignment.Start,
                HorizontalOptions = column == 0 ? LayoutOptions.Start : LayoutOptions.StartAndExpand,
                Style = FindStyle(column == 0 ? "ListKeyLabel_Style" : "ListValueLabel_Style")
            };
            Grid.SetRow(label, row);
            Grid.SetColumn(label, column);
            return label;
        }

        Style FindStyle(string key)
        {
            // Looks in the page's own resources first, then the application's. A missing key, or a
            // value that is not a Style, yields null, which leaves the control's style unset.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value as Style;
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
                return value as Style;
            return null;
        }

        static void Place(Grid grid, View view, int row, int column, int columnSpan = 1)
        {
            Grid.SetRow(view, row);
            Grid.SetColumn(view, column);
            // A span of 1 is the grid default, so a span is set only when it is wider than that.
            if (columnSpan > 1)
                Grid.SetColumnSpan(view, columnSpan);
            grid.Children.Add(view);
        }
    }
}
