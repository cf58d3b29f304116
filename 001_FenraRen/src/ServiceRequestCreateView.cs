/*
 * Builds the request page's controls in code, bound to a new view model.
 */
using FenraRen.Custom;
using FenraRen.ViewModels;
using Xamarin.Forms;

namespace FenraRen
{
	public partial class ServiceRequestCreateView
	{
		private void InitializeComponent()
		{
			var accentColor = Color.FromHex("#0071BD");
			var panelColor = Color.FromHex("#DEE7FF");

			Page = this;
			Title = "New Service Request";
			BackgroundColor = Color.White;
			BindingContext = new ServiceRequestCreateViewModel();

			var submitItem = new ToolbarItem { Icon = "submitfinal" };
			submitItem.Clicked += BtnSubmit_Clicked;
			ToolbarItems.Add(submitItem);

			// Choice between scanning a code and entering it manually
			imgSelect_Scan = new Image { Source = "select", HorizontalOptions = LayoutOptions.Start, HeightRequest = 15, VerticalOptions = LayoutOptions.Center };
			imgUnselect_Scan = new Image { Source = "unselect", HorizontalOptions = LayoutOptions.Start, HeightRequest = 15, VerticalOptions = LayoutOptions.Center };
			layoutScan = new StackLayout
			{
				Orientation = StackOrientation.Horizontal,
				HorizontalOptions = LayoutOptions.Start,
				Margin = new Thickness(20, 0, 0, 0)
			};
			layoutScan.Children.Add(imgSelect_Scan);
			layoutScan.Children.Add(imgUnselect_Scan);
			layoutScan.Children.Add(new Label
			{
				Text = "Using QR Code",
				FontSize = 15,
				HorizontalOptions = LayoutOptions.Start,
				VerticalOptions = LayoutOptions.Center,
				FontAttributes = FontAttributes.Bold
			});

			imgSelect_Manually = new Image { Source = "select", HorizontalOptions = LayoutOptions.Start, HeightRequest = 15, VerticalOptions = LayoutOptions.Center };
			imgUnselect_Manually = new Image { Source = "unselect", HorizontalOptions = LayoutOptions.Start, HeightRequest = 15, VerticalOptions = LayoutOptions.Center };
			layoutManually = new StackLayout
			{
				Orientation = StackOrientation.Horizontal,
				HorizontalOptions = LayoutOptions.Start
			};
			layoutManually.Children.Add(imgSelect_Manually);
			layoutManually.Children.Add(imgUnselect_Manually);
			layoutManually.Children.Add(new Label
			{
				Text = "Add Manually",
				FontSize = 15,
				HorizontalOptions = LayoutOptions.Start,
				VerticalOptions = LayoutOptions.Center,
				FontAttributes = FontAttributes.Bold
			});

			viewRadioButtonScan = new StackLayout
			{
				Orientation = StackOrientation.Horizontal,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Spacing = 20,
				HeightRequest = 0,
				IsVisible = false
			};
			Grid.SetRow(viewRadioButtonScan, 0);
			viewRadioButtonScan.Children.Add(layoutScan);
			viewRadioButtonScan.Children.Add(layoutManually);

			// QR code input
			var scanButton = new Button
			{
				Text = "SCAN QR CODE",
				BackgroundColor = accentColor,
				TextColor = Color.White,
				FontSize = 15,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				HeightRequest = 40
			};
			scanButton.SetBinding(Button.CommandProperty, "ScanQRCodeCommand");

			var orLabel = new Label
			{
				Text = "OR",
				FontSize = 14,
				FontAttributes = FontAttributes.Bold,
				HorizontalOptions = LayoutOptions.Center,
				HorizontalTextAlignment = TextAlignment.Center,
				VerticalOptions = LayoutOptions.Center
			};

			txtEnterQRCode = new Entry
			{
				Keyboard = Keyboard.Numeric,
				Placeholder = "Enter QR Code",
				FontSize = 14,
				HorizontalOptions = LayoutOptions.FillAndExpand
			};
			txtEnterQRCode.SetBinding(Entry.TextProperty, "QRCodeNumber");
			txtEnterQRCode.Unfocused += txtEnterQRCode_Unfocused;
			txtEnterQRCode.Behaviors.Add(new NumericValidationBehavior());

			imgAlertQRCode = new Image { WidthRequest = 15, HorizontalOptions = LayoutOptions.End };

			var qrEntryRow = new StackLayout
			{
				Orientation = StackOrientation.Horizontal,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand
			};
			qrEntryRow.Children.Add(txtEnterQRCode);
			qrEntryRow.Children.Add(imgAlertQRCode);

			viewQR = new StackLayout
			{
				Orientation = StackOrientation.Horizontal,
				Spacing = 10,
				Margin = new Thickness(0, 5, 0, 0)
			};
			Grid.SetRow(viewQR, 0);
			Grid.SetColumnSpan(viewQR, 2);
			viewQR.Children.Add(scanButton);
			viewQR.Children.Add(orLabel);
			viewQR.Children.Add(qrEntryRow);

			// Manual input
			entryVendorCD = new Entry
			{
				Keyboard = Keyboard.Numeric,
				Placeholder = "Enter SKU Code or Product Code",
				FontSize = 14,
				HorizontalOptions = LayoutOptions.FillAndExpand
			};
			entryVendorCD.SetBinding(Entry.TextProperty, "SKUCode");
			entryVendorCD.Unfocused += entryVendorCD_Unfocused;
			entryVendorCD.Behaviors.Add(new NumericValidationBehavior());

			imgAlertSKUCode = new Image { WidthRequest = 15, HorizontalOptions = LayoutOptions.End };

			var skuRow = new StackLayout
			{
				Orientation = StackOrientation.Horizontal,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand
			};
			skuRow.Children.Add(entryVendorCD);
			skuRow.Children.Add(imgAlertSKUCode);

			txtVendorCd = new Entry { Placeholder = "Vendor Code", FontSize = 14, HorizontalOptions = LayoutOptions.FillAndExpand };
			txtVendorCd.SetBinding(Entry.TextProperty, "lblVendorCd");

			txtMonth = new Entry { Placeholder = "Month", FontSize = 14, HorizontalOptions = LayoutOptions.FillAndExpand, Margin = new Thickness(2) };
			txtMonth.SetBinding(Entry.TextProperty, "lblMonth");

			txtYear = new Entry { Placeholder = "Year", FontSize = 14, HorizontalOptions = LayoutOptions.FillAndExpand };
			txtYear.SetBinding(Entry.TextProperty, "lblYear");

			txtSerailNo = new Entry
			{
				Placeholder = "Serial Number",
				FontSize = 14,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Keyboard = Keyboard.Numeric,
				Margin = new Thickness(2),
				MaxLength = 6
			};
			txtSerailNo.SetBinding(Entry.TextProperty, "lblSerialNo");
			txtSerailNo.Behaviors.Add(new NumericValidationBehavior());

			imgAlertSerialNo = new Image { WidthRequest = 15, HorizontalOptions = LayoutOptions.End };

			var serialRow = new StackLayout
			{
				Orientation = StackOrientation.Horizontal,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand
			};
			serialRow.Children.Add(txtVendorCd);
			serialRow.Children.Add(txtMonth);
			serialRow.Children.Add(txtYear);
			serialRow.Children.Add(txtSerailNo);
			serialRow.Children.Add(imgAlertSerialNo);

			viewManual = new StackLayout();
			Grid.SetRow(viewManual, 0);
			Grid.SetColumnSpan(viewManual, 2);
			viewManual.Children.Add(skuRow);
			viewManual.Children.Add(serialRow);

			// Product name
			var productNameLayout = new StackLayout
			{
				Orientation = StackOrientation.Horizontal,
				Spacing = 10,
				Margin = new Thickness(0, 10, 0, 5)
			};
			Grid.SetRow(productNameLayout, 1);
			Grid.SetColumnSpan(productNameLayout, 2);
			productNameLayout.SetBinding(VisualElement.IsVisibleProperty, "IsShownPr_Name");
			productNameLayout.Children.Add(new Label
			{
				Text = "Product Name : ",
				FontSize = 14,
				FontAttributes = FontAttributes.Bold,
				HorizontalOptions = LayoutOptions.Start
			});
			var productNameValue = new Label { FontSize = 14, HorizontalOptions = LayoutOptions.StartAndExpand };
			productNameValue.SetBinding(Label.TextProperty, "Pr_Name");
			productNameLayout.Children.Add(productNameValue);

			// Defect description
			var descriptionEditor = new CustomEditor
			{
				AutoSize = EditorAutoSizeOption.TextChanges,
				FontSize = 14,
				HorizontalOptions = LayoutOptions.FillAndExpand
			};
			descriptionEditor.SetValue(CustomEditor.PlaceholderProperty, "Enter Defect Description");
			Grid.SetRow(descriptionEditor, 2);
			Grid.SetColumnSpan(descriptionEditor, 2);
			descriptionEditor.SetBinding(Editor.TextProperty, "Description");

			// Product image upload
			btnUploadPrImg = new StackLayout
			{
				Orientation = StackOrientation.Horizontal,
				Spacing = 5,
				BackgroundColor = Color.White,
				HeightRequest = 40
			};
			btnUploadPrImg.Children.Add(new Image { Source = "icon_upload", WidthRequest = 25, Margin = new Thickness(10, 0, 0, 0) });
			btnUploadPrImg.Children.Add(new Label
			{
				Text = "Attach Product Image",
				FontSize = 14,
				FontAttributes = FontAttributes.Bold,
				TextColor = accentColor,
				VerticalOptions = LayoutOptions.Center
			});

			var productImageFrame = new Frame
			{
				BackgroundColor = accentColor,
				Padding = new Thickness(0),
				Margin = new Thickness(0, 5),
				Content = btnUploadPrImg
			};
			Grid.SetColumn(productImageFrame, 0);

			imgPrMedia = new Image { HeightRequest = 50 };
			Grid.SetColumn(imgPrMedia, 1);

			var productImageGrid = new Grid { ColumnSpacing = 10, Margin = new Thickness(0, 5) };
			Grid.SetRow(productImageGrid, 3);
			Grid.SetColumnSpan(productImageGrid, 2);
			productImageGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(7, GridUnitType.Star) });
			productImageGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
			productImageGrid.Children.Add(productImageFrame);
			productImageGrid.Children.Add(imgPrMedia);

			// Serial number image upload
			btnUploadPrSerialImg = new StackLayout
			{
				Orientation = StackOrientation.Horizontal,
				Spacing = 5,
				BackgroundColor = Color.White,
				HeightRequest = 40
			};
			btnUploadPrSerialImg.Children.Add(new Image { Source = "icon_upload", WidthRequest = 25, Margin = new Thickness(10, 0, 0, 0) });
			btnUploadPrSerialImg.Children.Add(new Label
			{
				Text = "Attach Product Serial No Image",
				FontSize = 14,
				FontAttributes = FontAttributes.Bold,
				TextColor = accentColor,
				VerticalOptions = LayoutOptions.Center
			});

			var serialImageFrame = new Frame
			{
				BackgroundColor = accentColor,
				Padding = new Thickness(0),
				Margin = new Thickness(0, 5),
				Content = btnUploadPrSerialImg
			};
			Grid.SetColumn(serialImageFrame, 0);

			imgPrSrMedia = new Image { HeightRequest = 50 };
			Grid.SetColumn(imgPrSrMedia, 1);

			viewPrSr = new Grid { ColumnSpacing = 10, Margin = new Thickness(0, 5) };
			Grid.SetRow(viewPrSr, 4);
			Grid.SetColumnSpan(viewPrSr, 2);
			viewPrSr.SetBinding(VisualElement.IsVisibleProperty, "IsManual");
			viewPrSr.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(7, GridUnitType.Star) });
			viewPrSr.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
			viewPrSr.Children.Add(serialImageFrame);
			viewPrSr.Children.Add(imgPrSrMedia);

			// Form grid holding all product inputs
			var formGrid = new Grid { Margin = new Thickness(10, 5) };
			for (int row = 0; row < 5; row++)
			{
				formGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			}
			formGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
			formGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(7, GridUnitType.Star) });
			formGrid.Children.Add(viewQR);
			formGrid.Children.Add(viewManual);
			formGrid.Children.Add(productNameLayout);
			formGrid.Children.Add(descriptionEditor);
			formGrid.Children.Add(productImageGrid);
			formGrid.Children.Add(viewPrSr);

			var formPanel = new StackLayout
			{
				BackgroundColor = panelColor,
				Margin = new Thickness(10, 0)
			};
			Grid.SetRow(formPanel, 1);
			formPanel.Children.Add(formGrid);

			// Add product button
			btnAddProduct = new Button
			{
				Text = "ADD Product",
				FontAttributes = FontAttributes.Bold,
				BorderRadius = 10,
				Margin = new Thickness(40, 5),
				BackgroundColor = Color.FromHex("#DA125F"),
				TextColor = Color.White,
				FontSize = 14,
				HorizontalOptions = LayoutOptions.FillAndExpand
			};
			Grid.SetRow(btnAddProduct, 2);
			btnAddProduct.Clicked += btnAddProduct_Clicked;

			// Added product list
			var listHeader = new Grid
			{
				ColumnSpacing = 10,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.Center
			};
			listHeader.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			listHeader.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });
			listHeader.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4, GridUnitType.Star) });
			listHeader.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

			var headerBackground = new BoxView { BackgroundColor = Color.FromHex("#03A9F4") };
			Grid.SetColumnSpan(headerBackground, 3);
			listHeader.Children.Add(headerBackground);

			var headerName = new Label
			{
				Text = "Product Name",
				FontSize = 14,
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Center,
				FontAttributes = FontAttributes.Bold,
				TextColor = Color.White
			};
			Grid.SetRow(headerName, 0);
			Grid.SetColumn(headerName, 0);
			listHeader.Children.Add(headerName);

			var headerIssue = new Label
			{
				Text = "Issue",
				FontSize = 14,
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Center,
				FontAttributes = FontAttributes.Bold,
				TextColor = Color.White
			};
			Grid.SetRow(headerIssue, 0);
			Grid.SetColumn(headerIssue, 1);
			listHeader.Children.Add(headerIssue);

			var itemTemplate = new DataTemplate(() =>
			{
				var itemGrid = new Grid
				{
					Margin = new Thickness(0, 5),
					HorizontalOptions = LayoutOptions.FillAndExpand,
					VerticalOptions = LayoutOptions.Center,
					ColumnSpacing = 7
				};
				itemGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });
				itemGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
				itemGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

				var lblPName = new Label { FontSize = 14, HorizontalOptions = LayoutOptions.StartAndExpand };
				lblPName.SetBinding(Label.TextProperty, "PRODUCT_Name");
				Grid.SetColumn(lblPName, 0);
				Grid.SetRow(lblPName, 0);
				itemGrid.Children.Add(lblPName);

				var lblPIssue = new Label { FontSize = 14, HorizontalOptions = LayoutOptions.StartAndExpand };
				lblPIssue.SetBinding(Label.TextProperty, "PRODUCT_ISSUE");
				Grid.SetColumn(lblPIssue, 1);
				Grid.SetRow(lblPIssue, 0);
				itemGrid.Children.Add(lblPIssue);

				return new ViewCell { View = itemGrid };
			});

			ItemsListView = new CustomListView
			{
				VerticalOptions = LayoutOptions.Start,
				HasUnevenRows = true
			};
			ItemsListView.SetBinding(ListView.ItemsSourceProperty, "AddedProductList");
			ItemsListView.Header = listHeader;
			ItemsListView.ItemTemplate = itemTemplate;

			viewProductList = new StackLayout
			{
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Margin = new Thickness(10, 5),
				BackgroundColor = panelColor
			};
			Grid.SetRow(viewProductList, 3);
			viewProductList.SetBinding(VisualElement.IsVisibleProperty, "IsShownPrList");
			viewProductList.Children.Add(ItemsListView);

			// Submit button
			btnSubmit = new Button
			{
				Text = "Submit",
				FontAttributes = FontAttributes.Bold,
				BorderRadius = 10,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				BackgroundColor = Color.FromHex("#F25920"),
				TextColor = Color.White,
				FontSize = 16,
				Margin = new Thickness(10, 5)
			};
			Grid.SetRow(btnSubmit, 4);
			btnSubmit.Clicked += BtnSubmit_Clicked;
			btnSubmit.SetBinding(VisualElement.IsVisibleProperty, "IsShownSubmit");

			// Image preview popup
			viewAlert = new Image
			{
				Aspect = Aspect.AspectFill,
				Margin = new Thickness(5, 5, 5, 0)
			};

			btnCloseAlert = new Button
			{
				HorizontalOptions = LayoutOptions.End,
				BackgroundColor = Color.Transparent
			};
			btnCloseAlert.Clicked += btnCloseAlert_Clicked;

			var popupContent = new StackLayout
			{
				Orientation = StackOrientation.Vertical,
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				VerticalOptions = LayoutOptions.CenterAndExpand,
				BackgroundColor = Color.White,
				Spacing = 0
			};
			popupContent.Children.Add(viewAlert);
			popupContent.Children.Add(btnCloseAlert);

			var popupLayout = new StackLayout
			{
				VerticalOptions = LayoutOptions.Start,
				HorizontalOptions = LayoutOptions.Center,
				Margin = new Thickness(0, 100, 0, 0)
			};
			popupLayout.Children.Add(popupContent);

			popupImageView = new ContentView
			{
				BackgroundColor = Color.FromRgba(128, 128, 128, 192),
				IsVisible = false,
				HorizontalOptions = LayoutOptions.Fill,
				VerticalOptions = LayoutOptions.FillAndExpand,
				Content = popupLayout
			};
			Grid.SetRow(popupImageView, 0);
			Grid.SetRowSpan(popupImageView, 5);

			// Main grid
			viewMain = new Grid
			{
				VerticalOptions = LayoutOptions.FillAndExpand,
				HorizontalOptions = LayoutOptions.Fill,
				Margin = new Thickness(0, 10)
			};
			for (int row = 0; row < 5; row++)
			{
				viewMain.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			}
			viewMain.Children.Add(viewRadioButtonScan);
			viewMain.Children.Add(formPanel);
			viewMain.Children.Add(btnAddProduct);
			viewMain.Children.Add(viewProductList);
			viewMain.Children.Add(btnSubmit);
			viewMain.Children.Add(popupImageView);

			MainLayout = new StackLayout
			{
				HorizontalOptions = LayoutOptions.Fill,
				VerticalOptions = LayoutOptions.FillAndExpand
			};
			MainLayout.Children.Add(viewMain);

			viewMainScroll = new ScrollView
			{
				VerticalOptions = LayoutOptions.FillAndExpand,
				HorizontalOptions = LayoutOptions.Fill,
				Content = MainLayout
			};

			Content = viewMainScroll;
		}
	}
}
