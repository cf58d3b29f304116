/*
 * Builds the change-address page in code instead of XAML. A 19-row, two-column grid puts captions
 * in column 0 and inputs in column 1, and the grid sits inside a ScrollView. Inputs bind to
 * view-model properties by name. Tap gestures and focus events are wired to handlers in the other
 * partial files, and the fields expose the controls those handlers update.
 */
using FenraRen.Helpers;
using FenraRen.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenraRen.Views
{
  public partial class KYCChangeAddPage : ContentPage
  {
    /// <summary>
    /// These fields are read by the other partial files; for example, SetAddressProof toggles
    /// imgDocName and imgDocPhoto.
    /// </summary>
    Editor txtProprietorNm, txtAddress1, txtAddress2, txtAddress3;
    Entry stateEntry, cityEntry, areaEntry, pincodeEntry, pincodeManualEntry, whatsappEntry, emailEntry, spouseEntry;
    DatePicker birthDtPicker;
    Label imgDocName, gstMainImg, electricMainImg, mobileMainImg, letterMainImg;
    Image imgDocPhoto;
    TapGestureRecognizer docNameGesture, docPhotoGesture, gstGesture, electricGesture, mobileGesture, letterGesture;
    StackLayout gstMainStk, electricMainStk, mobileMainStk, letterMainStk;
    Button proceedBtn;

    /// <summary>
    /// Row indices must stay within the 19 rows defined here. The electricity, telephone and
    /// letter-head options are all wired to GstGesture_Tapped, the same handler as GST.
    /// </summary>
    private void InitializeComponent()
    {
      Title = "Change Address";
      BindingContext = new KYCChangeAddViewModel();

      var mainGrid = new Grid { Padding = new Thickness(10, 0, 10, 5) };
      for (int row = 0; row < 19; row++)
        mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
      mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1.15, GridUnitType.Star) });
      mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });

      var proprietorLabel = CreateKeyLabel("Proprietor Name: ", 0);
      proprietorLabel.VerticalOptions = LayoutOptions.Center;
      mainGrid.Children.Add(proprietorLabel);
      txtProprietorNm = CreateEditor("Proprietor_nm", "Enter Proprietor Name", 0);
      mainGrid.Children.Add(txtProprietorNm);

      var address1Label = CreateKeyLabel("Address1: ", 1);
      address1Label.VerticalOptions = LayoutOptions.Center;
      mainGrid.Children.Add(address1Label);
      txtAddress1 = CreateEditor("Address1", "Enter Address1", 1);
      mainGrid.Children.Add(txtAddress1);

      var address2Label = CreateKeyLabel("Address2: ", 2);
      address2Label.VerticalOptions = LayoutOptions.Center;
      mainGrid.Children.Add(address2Label);
      txtAddress2 = CreateEditor("Address2", "Enter Address2", 2);
      mainGrid.Children.Add(txtAddress2);

      var address3Label = CreateKeyLabel("Address3: ", 3);
      address3Label.VerticalOptions = LayoutOptions.Center;
      mainGrid.Children.Add(address3Label);
      txtAddress3 = CreateEditor("Address3", "Enter Address3", 3);
      mainGrid.Children.Add(txtAddress3);

      mainGrid.Children.Add(CreateKeyLabel("State: ", 4));
      stateEntry = CreateEntry("Select State", 4);
      stateEntry.Focused += StateEntry_Focused;
      stateEntry.SetBinding(Entry.TextProperty, "SelectedState");
      mainGrid.Children.Add(stateEntry);

      mainGrid.Children.Add(CreateKeyLabel("City: ", 5));
      cityEntry = CreateEntry("Select City", 5);
      cityEntry.Focused += CityEntry_Focused;
      cityEntry.SetBinding(Entry.TextProperty, "SelectedCity");
      mainGrid.Children.Add(cityEntry);

      mainGrid.Children.Add(CreateKeyLabel("Area: ", 6));
      areaEntry = CreateEntry("Select Area", 6);
      areaEntry.Focused += AreaEntry_Focused;
      areaEntry.SetBinding(Entry.TextProperty, "SelectedArea");
      mainGrid.Children.Add(areaEntry);

      mainGrid.Children.Add(CreateKeyLabel("Pincode: ", 7));
      pincodeEntry = CreateEntry("Select Pincode", 7);
      pincodeEntry.Focused += PincodeEntry_Focused;
      pincodeEntry.SetBinding(Entry.TextProperty, "SelectedPincode");
      mainGrid.Children.Add(pincodeEntry);

      var orLabel = CreateKeyLabel("OR", 8);
      orLabel.HorizontalOptions = LayoutOptions.CenterAndExpand;
      Grid.SetColumnSpan(orLabel, 2);
      mainGrid.Children.Add(orLabel);
      pincodeManualEntry = CreateEntry("Enter Pincode", 9);
      pincodeManualEntry.Unfocused += PincodeManualEntry_Unfocused;
      mainGrid.Children.Add(pincodeManualEntry);

      mainGrid.Children.Add(CreateKeyLabel("WhatsApp Number:* ", 10));
      whatsappEntry = CreateEntry("Enter Whatsapp Number", 10);
      whatsappEntry.Focused += whatsappEntry_Focused;
      whatsappEntry.SetBinding(Entry.TextProperty, "SelectedWhatsAppNo");
      whatsappEntry.Keyboard = Keyboard.Telephone;
      mainGrid.Children.Add(whatsappEntry);

      mainGrid.Children.Add(CreateKeyLabel("Email: ", 11));
      emailEntry = CreateEntry("Enter Email", 11);
      emailEntry.Focused += emailEntry_Focused;
      emailEntry.SetBinding(Entry.TextProperty, "SelectedEmail");
      emailEntry.Keyboard = Keyboard.Email;
      mainGrid.Children.Add(emailEntry);

      mainGrid.Children.Add(CreateKeyLabel("Birth Date:* ", 12));
      birthDtPicker = new DatePicker
      {
        FontSize = 12,
        TextColor = Color.Black,
        HorizontalOptions = LayoutOptions.FillAndExpand
      };
      birthDtPicker.SetBinding(DatePicker.DateProperty, "SelectedBirthDt");
      Grid.SetRow(birthDtPicker, 12);
      Grid.SetColumn(birthDtPicker, 1);
      mainGrid.Children.Add(birthDtPicker);

      mainGrid.Children.Add(CreateKeyLabel("Mother/Spouse Name:* ", 13));
      spouseEntry = CreateEntry("Enter Mother/Spouse Name", 13);
      spouseEntry.Focused += emailEntry_Focused;
      spouseEntry.SetBinding(Entry.TextProperty, "SelectedSpouseName");
      mainGrid.Children.Add(spouseEntry);

      var uploadLabel = CreateKeyLabel("Upload Proof: ", 14);
      uploadLabel.LineBreakMode = LineBreakMode.WordWrap;
      uploadLabel.HorizontalOptions = LayoutOptions.StartAndExpand;
      uploadLabel.HorizontalTextAlignment = TextAlignment.Start;
      mainGrid.Children.Add(uploadLabel);

      imgDocName = new Label
      {
        LineBreakMode = LineBreakMode.WordWrap,
        IsVisible = false,
        Style = GetStyle("ListKeyLabel_Style"),
        HorizontalOptions = LayoutOptions.StartAndExpand,
        HorizontalTextAlignment = TextAlignment.Start,
        TextColor = Color.FromHex("#0000EE")
      };
      Grid.SetRow(imgDocName, 14);
      Grid.SetColumn(imgDocName, 1);
      docNameGesture = new TapGestureRecognizer();
      docNameGesture.Tapped += DocNameGesture_Tapped;
      imgDocName.GestureRecognizers.Add(docNameGesture);
      mainGrid.Children.Add(imgDocName);

      imgDocPhoto = new Image
      {
        IsVisible = false,
        VerticalOptions = LayoutOptions.StartAndExpand,
        HorizontalOptions = LayoutOptions.StartAndExpand,
        HeightRequest = 60,
        WidthRequest = 60
      };
      Grid.SetRow(imgDocPhoto, 15);
      Grid.SetColumn(imgDocPhoto, 1);
      docPhotoGesture = new TapGestureRecognizer();
      docPhotoGesture.Tapped += DocPhotoGesture_Tapped;
      imgDocPhoto.GestureRecognizers.Add(docPhotoGesture);
      mainGrid.Children.Add(imgDocPhoto);

      var noteLabel = CreateKeyLabel("Note: Supported file formats are pdfs and images", 16);
      noteLabel.TextColor = Color.Black;
      Grid.SetColumnSpan(noteLabel, 2);
      noteLabel.HorizontalTextAlignment = TextAlignment.Start;
      noteLabel.FontAttributes = FontAttributes.Bold;
      mainGrid.Children.Add(noteLabel);

      var docGrid = new Grid { Padding = new Thickness(0, 10, 0, 10) };
      Grid.SetRow(docGrid, 17);
      Grid.SetColumn(docGrid, 0);
      Grid.SetColumnSpan(docGrid, 2);
      docGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
      docGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
      docGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
      docGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

      gstGesture = new TapGestureRecognizer();
      gstGesture.Tapped += GstGesture_Tapped;
      gstMainImg = CreateIconLabel("\uF570");
      gstMainStk = CreateDocOption("GST", 0, 0, gstGesture, gstMainImg, "GSTN Certificate");
      docGrid.Children.Add(gstMainStk);

      electricGesture = new TapGestureRecognizer();
      electricGesture.Tapped += GstGesture_Tapped;
      electricMainImg = CreateIconLabel("\uF571");
      electricMainStk = CreateDocOption("ELECTRIC", 0, 1, electricGesture, electricMainImg, "Shop Electricity Bill");
      docGrid.Children.Add(electricMainStk);

      mobileGesture = new TapGestureRecognizer();
      mobileGesture.Tapped += GstGesture_Tapped;
      mobileMainImg = CreateIconLabel("\uF543");
      mobileMainStk = CreateDocOption("MOBILE", 1, 0, mobileGesture, mobileMainImg, "Shop Telephone/Mobile Bill");
      docGrid.Children.Add(mobileMainStk);

      letterGesture = new TapGestureRecognizer();
      letterGesture.Tapped += GstGesture_Tapped;
      letterMainImg = CreateIconLabel("\uF658");
      letterMainStk = CreateDocOption("LETTER", 1, 1, letterGesture, letterMainImg, "Copy of letter head");
      docGrid.Children.Add(letterMainStk);

      mainGrid.Children.Add(docGrid);

      proceedBtn = new Button
      {
        Text = "Proceed",
        TextColor = Color.White,
        FontSize = 12,
        VerticalOptions = LayoutOptions.EndAndExpand,
        HorizontalOptions = LayoutOptions.FillAndExpand,
        HeightRequest = 50,
        BackgroundColor = Color.FromHex("#006CB5")
      };
      Grid.SetRow(proceedBtn, 18);
      Grid.SetColumn(proceedBtn, 0);
      Grid.SetColumnSpan(proceedBtn, 2);
      proceedBtn.Clicked += ProceedBtn_Clicked;
      mainGrid.Children.Add(proceedBtn);

      Content = new ScrollView { Content = mainGrid };
    }

    /// <summary>
    /// Casts a named style from the application resources; the key must exist there.
    /// </summary>
    private static Style GetStyle(string key)
    {
      return (Style)Application.Current.Resources[key];
    }

    /// <summary>
    /// Places a caption in column 0 of the given row.
    /// </summary>
    private static Label CreateKeyLabel(string text, int row)
    {
      var label = new Label { Text = text, Style = GetStyle("ListKeyLabel_Style") };
      Grid.SetRow(label, row);
      Grid.SetColumn(label, 0);
      return label;
    }

    /// <summary>
    /// Binds Text to the given view-model path and places the editor in column 1.
    /// </summary>
    private static Editor CreateEditor(string path, string placeholder, int row)
    {
      var editor = new Editor
      {
        FontSize = 12,
        TextColor = Color.Black,
        Placeholder = placeholder,
        HeightRequest = 50,
        HorizontalOptions = LayoutOptions.FillAndExpand
      };
      editor.SetBinding(Editor.TextProperty, path);
      Grid.SetRow(editor, row);
      Grid.SetColumn(editor, 1);
      return editor;
    }

    /// <summary>
    /// Sets no binding, unlike CreateEditor; callers add the binding and event handlers themselves.
    /// </summary>
    private static Entry CreateEntry(string placeholder, int row)
    {
      var entry = new Entry
      {
        Placeholder = placeholder,
        FontSize = 12,
        TextColor = Color.Black,
        HorizontalOptions = LayoutOptions.FillAndExpand
      };
      Grid.SetRow(entry, row);
      Grid.SetColumn(entry, 1);
      return entry;
    }

    private static Label CreateIconLabel(string icon)
    {
      return new Label { Text = icon, Style = GetStyle("IconLabel_Style") };
    }

    /// <summary>
    /// The gesture is attached to the whole stack, so tapping either the icon or the caption fires
    /// it. ClassId labels the stack with the document kind.
    /// </summary>
    private static StackLayout CreateDocOption(string classId, int row, int column, TapGestureRecognizer gesture, Label iconLabel, string caption)
    {
      var stack = new StackLayout
      {
        ClassId = classId,
        HorizontalOptions = LayoutOptions.CenterAndExpand,
        VerticalOptions = LayoutOptions.CenterAndExpand
      };
      Grid.SetRow(stack, row);
      Grid.SetColumn(stack, column);
      stack.GestureRecognizers.Add(gesture);
      stack.Children.Add(iconLabel);
      stack.Children.Add(new Label
      {
        Text = caption,
        Style = GetStyle("ListValueLabel_Style"),
        HorizontalOptions = LayoutOptions.CenterAndExpand,
        HorizontalTextAlignment = TextAlignment.Center
      });
      return stack;
    }
  }
}
