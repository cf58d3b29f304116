/*
 * Builds the home page's whole view tree in code. There is an image in the top row, then a row
 * that shows either the club selection frame or an expandable table of quarterly targets. Four
 * rows of tappable tiles follow, and a hidden announcement overlay holds a close button and a
 * carousel. Controls that other methods fill or show are kept in fields.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FenraRen.BusinessLogic;
using FenraRen.Models;
using Newtonsoft.Json;
using Acr.UserDialogs;
using FenraRen.Services;
using FenraRen.Resx;

namespace FenraRen
{
    public partial class HomeView : ContentPage
    {
		Image imgMainPage, btnClose, imgTabOne, imgTabTwo, imgTabThree, imgTabFour, imgTabFive, imgTabSix, imgTabSeven;
		Image imgTabOneBG, imgTabTwoBG, imgTabThreeBG, imgTabFourBG, imgTabFiveBG, imgTabSixBG, imgTabSevenBG;
		Frame txtSelectClub;
		StackLayout regionSelectedTarget, viewConfirm;
		Label txtCurrentMonth, txtCurrentYear, txtCurrentTarget, txtYear2, txtYear3, txtYear4, txtQuarter2Target, txtQuarter3Target, txtQuarter4Target, txtTotalTarget;
		Label lblTabOne, lblTabTwo, lblTabThree, lblTabFour, lblTabFive, lblTabSix, lblTabSeven;
		Grid gridTabOne, gridTabTwo, gridTabThree, gridTabFour, gridTabFive, gridTabSix, gridTabSeven;
		CarouselView imgAnnouncement;
		ScrollView viewMainScroll;

		class AnnouncementTemplate
		{
			internal HomeView root;
			internal object LoadDataTemplate() => CreateAnnouncementItemTemplate().CreateContent();
		}

		private void InitializeComponent()
		{
            SetValue(BackgroundColorProperty, Color.White);

			double mediumSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
			string Translate(string key) => (string)((IMarkupExtension)new TranslateExtension { Text = key }).ProvideValue(null);

			var pageGrid = new Grid();

			var contentGrid = new Grid
			{
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand
			};
			Grid.SetRow(contentGrid, 0);
			contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30, GridUnitType.Star) });
			contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(70, GridUnitType.Star) });

			imgMainPage = new Image { Aspect = Aspect.Fill };
			Grid.SetRow(imgMainPage, 0);
			contentGrid.Children.Add(imgMainPage);

			// Annual club selection
			var selectClubTap = new TapGestureRecognizer();
			selectClubTap.Tapped += SelectAnnualClubTapped;
			txtSelectClub = new Frame
			{
				CornerRadius = 10,
				BackgroundColor = Color.PeachPuff,
				IsVisible = false,
				Margin = new Thickness(0, 20, 0, 0),
				BorderColor = Color.DarkBlue,
				Padding = new Thickness(10),
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.FillAndExpand
			};
			Grid.SetRow(txtSelectClub, 1);
			txtSelectClub.GestureRecognizers.Add(selectClubTap);
			txtSelectClub.Content = new Label
			{
				Text = "Select Annual Club",
				TextColor = Color.Black,
				FontSize = mediumSize,
				FontAttributes = FontAttributes.Bold
			};
			contentGrid.Children.Add(txtSelectClub);

			// Selected target
			regionSelectedTarget = new StackLayout
			{
				Orientation = StackOrientation.Horizontal,
				IsVisible = false,
				Margin = new Thickness(0, 20, 0, 0),
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.FillAndExpand
			};
			Grid.SetRow(regionSelectedTarget, 1);

			var headerLayout = new StackLayout { Orientation = StackOrientation.Horizontal };

			var currentPeriodFrame = new Frame
			{
				CornerRadius = 25,
				BackgroundColor = Color.FromRgb(148, 176, 218),
				BorderColor = Color.Black,
				Padding = new Thickness(10),
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.FillAndExpand
			};
			var currentPeriodLayout = new StackLayout
			{
				Orientation = StackOrientation.Horizontal,
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.FillAndExpand
			};
			txtCurrentMonth = new Label
			{
				Text = "Apr-Jun '",
				TextColor = Color.Black,
				FontSize = mediumSize,
				TextDecorations = TextDecorations.Underline,
				FontAttributes = FontAttributes.Bold
			};
			currentPeriodLayout.Children.Add(txtCurrentMonth);
			txtCurrentYear = new Label
			{
				TextColor = Color.Black,
				FontSize = mediumSize,
				TextDecorations = TextDecorations.Underline,
				FontAttributes = FontAttributes.Bold
			};
			currentPeriodLayout.Children.Add(txtCurrentYear);
			currentPeriodLayout.Children.Add(new Label
			{
				Text = "Target:",
				TextColor = Color.Black,
				FontSize = mediumSize,
				TextDecorations = TextDecorations.Underline,
				FontAttributes = FontAttributes.Bold
			});
			txtCurrentTarget = new Label
			{
				TextColor = Color.Black,
				FontSize = mediumSize
			};
			currentPeriodLayout.Children.Add(txtCurrentTarget);
			currentPeriodFrame.Content = currentPeriodLayout;
			headerLayout.Children.Add(currentPeriodFrame);

			var expandIcon = new Image
			{
				Source = "i_icon",
				HeightRequest = 15,
				BackgroundColor = Color.Transparent,
				VerticalOptions = LayoutOptions.Start,
				HorizontalOptions = LayoutOptions.End
			};
			var expandedTrigger = new DataTrigger(typeof(Image))
			{
				Binding = new Binding("IsExpanded", source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(Expander))),
				Value = "True"
			};
			expandedTrigger.Setters.Add(new Setter { Property = Image.SourceProperty, Value = ImageSource.FromFile("icon_close") });
			expandIcon.Triggers.Add(expandedTrigger);
			headerLayout.Children.Add(expandIcon);

			var targetGrid = new Grid
			{
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.StartAndExpand,
				Margin = new Thickness(10, 10, 10, 10),
				HeightRequest = 200
			};
			targetGrid.Children.Add(new Label
			{
				Text = "Period",
				TextColor = Color.Black,
				FontAttributes = FontAttributes.Bold,
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.Start
			}, 0, 0);
			targetGrid.Children.Add(new Label
			{
				Text = "Selected Target",
				TextColor = Color.Black,
				FontAttributes = FontAttributes.Bold,
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.Start
			}, 1, 0);

			var quarter2Layout = new StackLayout
			{
				Orientation = StackOrientation.Horizontal,
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.Start
			};
			quarter2Layout.Children.Add(new Label { Text = "Jul-Sep '", TextColor = Color.Black });
			txtYear2 = new Label { TextColor = Color.Black };
			quarter2Layout.Children.Add(txtYear2);
			targetGrid.Children.Add(quarter2Layout, 0, 1);
			txtQuarter2Target = new Label
			{
				TextColor = Color.Black,
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.Center
			};
			targetGrid.Children.Add(txtQuarter2Target, 1, 1);

			var quarter3Layout = new StackLayout
			{
				Orientation = StackOrientation.Horizontal,
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.Start
			};
			quarter3Layout.Children.Add(new Label { Text = "Oct-Dec '", TextColor = Color.Black });
			txtYear3 = new Label { TextColor = Color.Black };
			quarter3Layout.Children.Add(txtYear3);
			targetGrid.Children.Add(quarter3Layout, 0, 2);
			txtQuarter3Target = new Label
			{
				TextColor = Color.Black,
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.Center
			};
			targetGrid.Children.Add(txtQuarter3Target, 1, 2);

			var quarter4Layout = new StackLayout
			{
				Orientation = StackOrientation.Horizontal,
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.Start
			};
			quarter4Layout.Children.Add(new Label { Text = "Jan-Mar '", TextColor = Color.Black });
			txtYear4 = new Label { TextColor = Color.Black };
			quarter4Layout.Children.Add(txtYear4);
			targetGrid.Children.Add(quarter4Layout, 0, 3);
			txtQuarter4Target = new Label
			{
				TextColor = Color.Black,
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.Center
			};
			targetGrid.Children.Add(txtQuarter4Target, 1, 3);

			targetGrid.Children.Add(new BoxView
			{
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.Start,
				HeightRequest = 1,
				Color = Color.Gray
			}, 0, 2, 4, 5);

			targetGrid.Children.Add(new Label
			{
				Text = "Total (Q2+Q3+Q4)",
				TextColor = Color.Black,
				FontAttributes = FontAttributes.Bold,
				VerticalOptions = LayoutOptions.CenterAndExpand,
				HorizontalOptions = LayoutOptions.StartAndExpand
			}, 0, 5);
			txtTotalTarget = new Label
			{
				TextColor = Color.Black,
				FontAttributes = FontAttributes.Bold,
				VerticalOptions = LayoutOptions.CenterAndExpand,
				HorizontalOptions = LayoutOptions.CenterAndExpand
			};
			targetGrid.Children.Add(txtTotalTarget, 1, 5);

			var targetExpander = new Expander
			{
				Header = headerLayout,
				Content = targetGrid
			};
			regionSelectedTarget.Children.Add(targetExpander);
			contentGrid.Children.Add(regionSelectedTarget);

			// Tiles
			var tabsLayout = new StackLayout
			{
				Orientation = StackOrientation.Vertical,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand,
				Margin = new Thickness(0, 10)
			};
			Grid.SetRow(tabsLayout, 2);

			var tabsRowOne = new Grid { HeightRequest = 150 };
			tabsRowOne.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
			tabsRowOne.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

			gridTabOne = new Grid { Margin = new Thickness(10, 0, 5, 0) };
			Grid.SetColumn(gridTabOne, 0);
			imgTabOneBG = new Image { Aspect = Aspect.AspectFill };
			gridTabOne.Children.Add(imgTabOneBG);
			imgTabOne = new Image
			{
				Aspect = Aspect.Fill,
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Center,
				WidthRequest = 50,
				HeightRequest = 50,
				Margin = new Thickness(0, 0, 0, 0)
			};
			gridTabOne.Children.Add(imgTabOne);
			lblTabOne = new Label
			{
				Text = "Schemes",
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.End,
				Margin = new Thickness(0, 0, 0, 25),
				FontSize = 14
			};
			gridTabOne.Children.Add(lblTabOne);
			tabsRowOne.Children.Add(gridTabOne);

			gridTabTwo = new Grid { Margin = new Thickness(5, 0, 10, 0) };
			Grid.SetColumn(gridTabTwo, 1);
			imgTabTwoBG = new Image { Aspect = Aspect.AspectFill };
			gridTabTwo.Children.Add(imgTabTwoBG);
			imgTabTwo = new Image
			{
				Aspect = Aspect.AspectFill,
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Center,
				WidthRequest = 50,
				HeightRequest = 50,
				Margin = new Thickness(0, -30, 0, 0)
			};
			gridTabTwo.Children.Add(imgTabTwo);
			lblTabTwo = new Label
			{
				Text = Translate("MyWeeklyUpDate"),
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.End,
				Margin = new Thickness(0, 0, 0, 25),
				FontSize = 14
			};
			gridTabTwo.Children.Add(lblTabTwo);
			tabsRowOne.Children.Add(gridTabTwo);
			tabsLayout.Children.Add(tabsRowOne);

			var tabsRowTwo = new Grid { HeightRequest = 150 };
			tabsRowTwo.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
			tabsRowTwo.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

			gridTabThree = new Grid { Margin = new Thickness(10, 0, 5, 0) };
			Grid.SetColumn(gridTabThree, 0);
			imgTabThreeBG = new Image { Aspect = Aspect.AspectFill };
			gridTabThree.Children.Add(imgTabThreeBG);
			imgTabThree = new Image
			{
				Aspect = Aspect.AspectFill,
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Center,
				WidthRequest = 50,
				HeightRequest = 50,
				Margin = new Thickness(0, -30, 0, 0)
			};
			gridTabThree.Children.Add(imgTabThree);
			lblTabThree = new Label
			{
				Text = Translate("SalesOrder"),
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.End,
				Margin = new Thickness(0, 0, 0, 25),
				FontSize = 14
			};
			gridTabThree.Children.Add(lblTabThree);
			tabsRowTwo.Children.Add(gridTabThree);

			gridTabFour = new Grid
			{
				Margin = new Thickness(5, 0, 10, 0),
				IsVisible = false
			};
			Grid.SetColumn(gridTabFour, 1);
			imgTabFourBG = new Image { Aspect = Aspect.AspectFill };
			gridTabFour.Children.Add(imgTabFourBG);
			imgTabFour = new Image
			{
				Aspect = Aspect.AspectFill,
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Center,
				WidthRequest = 50,
				HeightRequest = 50,
				Margin = new Thickness(0, -30, 0, 0)
			};
			gridTabFour.Children.Add(imgTabFour);
			lblTabFour = new Label
			{
				Text = "Product Catalogue",
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.End,
				Margin = new Thickness(0, 0, 0, 25),
				FontSize = 14
			};
			gridTabFour.Children.Add(lblTabFour);
			tabsRowTwo.Children.Add(gridTabFour);
			tabsLayout.Children.Add(tabsRowTwo);

			var tabsRowThree = new Grid { HeightRequest = 150 };
			tabsRowThree.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
			tabsRowThree.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

			gridTabFive = new Grid { Margin = new Thickness(10, 0, 5, 0) };
			Grid.SetColumn(gridTabFive, 0);
			imgTabFiveBG = new Image { Aspect = Aspect.AspectFill };
			gridTabFive.Children.Add(imgTabFiveBG);
			imgTabFive = new Image
			{
				Aspect = Aspect.AspectFill,
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Center,
				WidthRequest = 50,
				HeightRequest = 50,
				Margin = new Thickness(0, -30, 0, 0)
			};
			gridTabFive.Children.Add(imgTabFive);
			lblTabFive = new Label
			{
				Text = Translate("RedeemOtherGifts"),
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.End,
				Margin = new Thickness(15, 0, 0, 25),
				FontSize = 14
			};
			gridTabFive.Children.Add(lblTabFive);
			tabsRowThree.Children.Add(gridTabFive);

			gridTabSeven = new Grid { Margin = new Thickness(5, 0, 10, 0) };
			Grid.SetColumn(gridTabSeven, 1);
			imgTabSevenBG = new Image { Aspect = Aspect.AspectFill };
			gridTabSeven.Children.Add(imgTabSevenBG);
			imgTabSeven = new Image
			{
				Aspect = Aspect.AspectFill,
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Center,
				WidthRequest = 50,
				HeightRequest = 50,
				Margin = new Thickness(0, -30, 0, 0)
			};
			gridTabSeven.Children.Add(imgTabSeven);
			lblTabSeven = new Label
			{
				Text = Translate("RedeemObritiaGifts"),
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.End,
				Margin = new Thickness(15, 0, 0, 25),
				FontSize = 14
			};
			gridTabSeven.Children.Add(lblTabSeven);
			tabsRowThree.Children.Add(gridTabSeven);
			tabsLayout.Children.Add(tabsRowThree);

			var tabsRowFour = new Grid { HeightRequest = 150 };
			tabsRowFour.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
			tabsRowFour.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

			gridTabSix = new Grid { Margin = new Thickness(10, 0, 5, 0) };
			Grid.SetColumn(gridTabSix, 0);
			imgTabSixBG = new Image { Aspect = Aspect.AspectFill };
			gridTabSix.Children.Add(imgTabSixBG);
			imgTabSix = new Image
			{
				Aspect = Aspect.AspectFill,
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Center,
				WidthRequest = 50,
				HeightRequest = 50,
				Margin = new Thickness(0, -30, 0, 0)
			};
			gridTabSix.Children.Add(imgTabSix);
			lblTabSix = new Label
			{
				Text = "Service Request",
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.End,
				Margin = new Thickness(0, 0, 0, 25),
				FontSize = 14
			};
			gridTabSix.Children.Add(lblTabSix);
			tabsRowFour.Children.Add(gridTabSix);
			tabsLayout.Children.Add(tabsRowFour);

			contentGrid.Children.Add(tabsLayout);
			pageGrid.Children.Add(contentGrid);

			// Announcement overlay
			viewConfirm = new StackLayout
			{
				BackgroundColor = Color.White,
				IsVisible = false,
				VerticalOptions = LayoutOptions.Start,
				HorizontalOptions = LayoutOptions.CenterAndExpand
			};
			Grid.SetRow(viewConfirm, 0);

			var closeTap = new TapGestureRecognizer();
			closeTap.Tapped += ImgClosedTapped_Tapped;
			btnClose = new Image
			{
				Source = "icon_close",
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.End
			};
			btnClose.GestureRecognizers.Add(closeTap);
			viewConfirm.Children.Add(btnClose);

			var announcementTemplate = new AnnouncementTemplate { root = this };
			imgAnnouncement = new CarouselView
			{
				HorizontalOptions = LayoutOptions.FillAndExpand,
				ItemTemplate = new DataTemplate(announcementTemplate.LoadDataTemplate)
			};
			Grid.SetRow(imgAnnouncement, 0);
			Grid.SetColumn(imgAnnouncement, 0);
			viewConfirm.Children.Add(imgAnnouncement);
			pageGrid.Children.Add(viewConfirm);

			viewMainScroll = new ScrollView
			{
				VerticalOptions = LayoutOptions.FillAndExpand,
				HorizontalOptions = LayoutOptions.Fill,
				Content = pageGrid
			};
			Content = viewMainScroll;
		}
	}
}
