/*
 * A popup page that shows one question of a survey with up to three tappable answer frames and
 * saves the chosen answer. The constructors copy the joined survey data from App into the view
 * model, then call SetData to fill the question label and frames. Tapping a frame replaces
 * App.SurveyResult with a single result for the current question; choosing the third frame also
 * shows the dissatisfaction reason radio buttons and text entry, which fill the reason and remark
 * fields. On Submit, the page checks that App.SurveyResult holds a selection, saves it through the
 * view model, reads the returned status string, and clears App.SurveyResult.
 */
using Acr.UserDialogs;
using FenraRen.Helpers;
using FenraRen.Models;
using FenraRen.ViewModels;

using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenraRen.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SurveyQAPage : Rg.Plugins.Popup.Pages.PopupPage
    {
        /// <summary>
        /// The cast yields null when BindingContext is unset or another type, and both constructors
        /// then skip loading any data.
        /// </summary>
        SurveyQAViewModel m_viewModel => this.BindingContext as SurveyQAViewModel;
        /// <summary>
        /// serial_count is a 1-based position into SurveyQAList that is only read here, so SetData
        /// shows the first question of the filtered list. que_count holds how many questions belong
        /// to this survey.
        /// </summary>
        int serial_count = 1, que_count;
        /// <summary>
        /// Both are cleared when the first or second frame is tapped and are copied into the single
        /// SurveyResult entry.
        /// </summary>
        public string remark = string.Empty, reason = string.Empty;
        SurveyQAModel cur_question;
        SurveyAnswerModel pre_answer;

        public SurveyQAPage(SurveyModel survey)
        {
            InitializeComponent();

            this.CloseWhenBackgroundIsClicked = false;
            // The popup and its grid are sized to 90% of the screen in each direction.
            this.HeightRequest = Plugin.XamJam.Screen.CrossScreen.Current.Size.Height * 0.9;
            this.WidthRequest = Plugin.XamJam.Screen.CrossScreen.Current.Size.Width * 0.9;

            mainGrid.HeightRequest = Plugin.XamJam.Screen.CrossScreen.Current.Size.Height * 0.9;
            mainGrid.WidthRequest = Plugin.XamJam.Screen.CrossScreen.Current.Size.Width * 0.9;

            try
            {
                // The spinner is hidden after the try block as well, so an exception swallowed
                // during loading still leaves the page usable.
                UserDialogs.Instance.ShowLoading();

                if (m_viewModel != null)
                {
                    m_viewModel.QuestionNo = "1";
                    m_viewModel.SurveyData = survey;
                    // This list is seeded from every joined answer and is then replaced in SetData
                    // by the answers of the current question alone.
                    m_viewModel.SurveyAnswerList = new System.Collections.ObjectModel.ObservableCollection<SurveyAnswerModel>(App.SurveyQAData_Join.AnswerList);
                    // Sorting gives a stable question order: questions numbered 3, 1, 2 are stored
                    // as 1, 2, 3, and index 0 is question 1.
                    m_viewModel.SurveyQAList = App.SurveyQAData_Join.QAList.Where(x => x.Survey_Id == m_viewModel.SurveyData.Survey_Id).OrderBy(x => x.Question_Number).ToList();
                    m_viewModel.SurveyQuestionList = App.SurveyQAData_Join.QuestionList.OrderBy(x => x.Question_Number).ToList();
                    que_count = m_viewModel.SurveyQAList.Count;

                    m_viewModel.IsEntryOption = false;
                    m_viewModel.IsChoiceOption = false;

                    SetData("Initial");
                }
            }
            catch (Exception ex)
            {
            }

            UserDialogs.Instance.HideLoading();
        }

        /// <summary>
        /// This overload also sets the experimental RadioButton flag and records the given question
        /// number, but it shows no loading dialog and has no try block around loading.
        /// </summary>
        public SurveyQAPage(SurveyModel survey, string questionNo)
        {
            Device.SetFlags(new string[] { "RadioButton_Experimental" });

            InitializeComponent();

            this.CloseWhenBackgroundIsClicked = false;
            this.HeightRequest = Plugin.XamJam.Screen.CrossScreen.Current.Size.Height * 0.9;
            this.WidthRequest = Plugin.XamJam.Screen.CrossScreen.Current.Size.Width * 0.9;

            mainGrid.HeightRequest = Plugin.XamJam.Screen.CrossScreen.Current.Size.Height * 0.9;
            mainGrid.WidthRequest = Plugin.XamJam.Screen.CrossScreen.Current.Size.Width * 0.9;

            if (m_viewModel != null)
            {
                m_viewModel.QuestionNo = questionNo;
                m_viewModel.SurveyData = survey;
                m_viewModel.SurveyAnswerList = new System.Collections.ObjectModel.ObservableCollection<SurveyAnswerModel>(App.SurveyQAData_Join.AnswerList);
                m_viewModel.SurveyQAList = App.SurveyQAData_Join.QAList.Where(x => x.Survey_Id == m_viewModel.SurveyData.Survey_Id).OrderBy(x => x.Question_Number).ToList();
                m_viewModel.SurveyQuestionList = App.SurveyQAData_Join.QuestionList.OrderBy(x => x.Question_Number).ToList();
                que_count = m_viewModel.SurveyQAList.Count;

                m_viewModel.IsEntryOption = false;
                m_viewModel.IsChoiceOption = false;

                SetData("Initial");
            }
        }

        private void SetData(string stage)
        {
            if(m_viewModel != null)
            {
                try
                {
                    // With an empty list cur_question stays null, so reading Question_nm throws
                    // and the catch leaves the label and frames unfilled.
                    if(que_count > 0)
                    {
                        cur_question = m_viewModel.SurveyQAList[serial_count - 1];
                    }

                    lblQuestion.Text = cur_question.Question_nm;
                    m_viewModel.SurveyAnswerList = new System.Collections.ObjectModel.ObservableCollection<SurveyAnswerModel>(cur_question.AnswerList);

					// Up to three answers are mapped onto the fixed frames, and each frame's
					// BindingContext holds its answer id for the tap handler to read back. With
					// two answers, for example, the third frame is hidden and its previous content
					// stays unset.
					if (m_viewModel.SurveyAnswerList != null && m_viewModel.SurveyAnswerList.Count > 0)
					{
						optionLbl1.Text = m_viewModel.SurveyAnswerList[0].Answer_desc;
						answer1Frame.BindingContext = m_viewModel.SurveyAnswerList[0].Answer_Id;

						answer2Frame.IsVisible = m_viewModel.SurveyAnswerList.Count > 1;
						if (m_viewModel.SurveyAnswerList.Count > 1)
						{
							optionLbl2.Text = m_viewModel.SurveyAnswerList[1].Answer_desc;
							answer2Frame.BindingContext = m_viewModel.SurveyAnswerList[1].Answer_Id;
						}

						answer3Frame.IsVisible = m_viewModel.SurveyAnswerList.Count > 2;
						if (m_viewModel.SurveyAnswerList.Count > 2)
						{
							optionLbl3.Text = m_viewModel.SurveyAnswerList[2].Answer_desc;
							answer3Frame.BindingContext = m_viewModel.SurveyAnswerList[2].Answer_Id;
						}
					}
                }
                catch (Exception ex)
                {
                }
            }
        }

        /// <summary>
        /// The handler acts only when the button text is "Submit"; for any other text it just shows
        /// and hides the spinner.
        /// </summary>
        async void BtnNext_Clicked(System.Object sender, System.EventArgs e)
        {
            try
            {
                UserDialogs.Instance.ShowLoading();
                if (btnNext.Text == "Submit")
                {
                    if(App.SurveyResult != null && App.SurveyResult.Count > 0)
                    {
						// Answer id "A3" requires non-blank text, which is saved as the remark,
						// while reason carries the selected radio button's content.
						if (App.SurveyResult[0].Answer_Id == "A3")
						{
							if (string.IsNullOrWhiteSpace(txtReasonForDissatisfaction.Text))
							{
								await DisplayAlert("Warning", "Please enter reason for dissatisfaction", "OK");
								UserDialogs.Instance.HideLoading();
								return;
							}

							App.SurveyResult[0].Dissatisfaction_Reason = reason;
							App.SurveyResult[0].Dissatisfaction_Remark = txtReasonForDissatisfaction.Text;
						}

						// The result is read as a status string: "S" before the first dash means
						// success, exactly "E" means failure and keeps the popup open, and
						// anything else shows the text after the first dash (or the whole string
						// when there is no dash) before closing the popup.
						string isSaved = await m_viewModel.SaveSurveyDetails();

						if (isSaved.Split('-')[0] == "S")
						{
							await DisplayAlert("Alert", "You have completed your survey.", "Ok");
							UserDialogs.Instance.HideLoading();
							await PopupNavigation.Instance.PopAsync();
						}
						else if (isSaved == "E")
						{
							await DisplayAlert("Alert", "Error while saving survey data", "Ok");
							UserDialogs.Instance.HideLoading();
						}
						else
						{
							await DisplayAlert("Alert", isSaved.Contains("-") ? isSaved.Split('-')[1] : isSaved, "Ok");
							UserDialogs.Instance.HideLoading();
							await PopupNavigation.Instance.PopAsync();
						}

						// Clearing on every save outcome means the next submit needs a fresh tap,
						// including after an "E" result.
						App.SurveyResult = new List<SurveyResultQAModel>();
						return;
					}
                    else
                    {
                        await DisplayAlert("Alert", "Please select an option from above to complete the survey.", "Ok");
                        UserDialogs.Instance.HideLoading();
                        return;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception in the submit path, including one thrown from the save call, ends
                // here with a generic error message.
                UserDialogs.Instance.HideLoading();
                await DisplayAlert("Alert", "Error while saving survey data", "Ok");
            }

            UserDialogs.Instance.HideLoading();
        }

        /// <summary>
        /// Previous only closes the popup and leaves App.SurveyResult as it was.
        /// </summary>
        async void BtnPrevious_Clicked(System.Object sender, System.EventArgs e)
        {
            await PopupNavigation.Instance.PopAsync();
        }

        /// <summary>
        /// The frame is identified by its StyleId, and any id other than the first two is treated
        /// as the third frame. The chosen frame is shown at full opacity and the other two at half.
        /// </summary>
        public void answer1Tapped_Tapped(object sender, EventArgs e)
        {
            Frame ctrl = (Frame)sender;
            if (ctrl.StyleId.ToString() == "answer1Frame")
            {
                answer1Frame.Opacity = 1;
                answer2Frame.Opacity = 0.5;
                answer3Frame.Opacity = 0.5;
                notSaisfiedReason.IsVisible = false;
				txtReasonForDissatisfaction.Text = string.Empty;
				txtReasonForDissatisfaction.IsVisible = false;
                remark = string.Empty;
                reason = string.Empty;
            }
            else if (ctrl.StyleId.ToString() == "answer2Frame")
            {
                answer2Frame.Opacity = 1;
                answer1Frame.Opacity = 0.5;
                answer3Frame.Opacity = 0.5;
                notSaisfiedReason.IsVisible = false;
                txtReasonForDissatisfaction.Text = string.Empty;
                txtReasonForDissatisfaction.IsVisible = false;
                remark = string.Empty;
                reason = string.Empty;
            }
            else
            {
                answer3Frame.Opacity = 1;
                answer1Frame.Opacity = 0.5;
                answer2Frame.Opacity = 0.5;
				notSaisfiedReason.IsVisible = true;
                txtReasonForDissatisfaction.IsVisible = true;
                // Only the third choice keeps typed text as the remark; the first two clear the
                // text box and both fields.
                remark = txtReasonForDissatisfaction.Text;
            }

            // A new list each time means only the latest tap is kept, holding one result at most.
            App.SurveyResult = new List<SurveyResultQAModel>();

            App.SurveyResult.Add(new SurveyResultQAModel()
            {
                Survey_Id = cur_question.Survey_Id,
                Question_Id = cur_question.Question_Id,
                Answer_Id = cur_question.AnswerList.Where(x => x.Answer_Id == (string)ctrl.BindingContext).FirstOrDefault().Answer_Id,
                Dissatisfaction_Remark = remark ?? string.Empty,
                Dissatisfaction_Reason = reason ?? string.Empty
            });
        }

        /// <summary>
        /// CheckedChanged fires both when a button becomes checked and when it becomes unchecked,
        /// and each time it clears the text box and sets reason to this button's content.
        /// </summary>
        private void OnServiceCheckBoxCheckedChanged(object sender, CheckedChangedEventArgs e)
        {
			txtReasonForDissatisfaction.IsVisible = true;
			txtReasonForDissatisfaction.Text = string.Empty;
            reason = serviceRadioButton.ContentAsString();
		}

        /// <summary>
        /// This handler mirrors the service handler, setting reason to the sales button's content
        /// instead.
        /// </summary>
        private void OnSalesCheckBoxCheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            txtReasonForDissatisfaction.IsVisible = true;
            txtReasonForDissatisfaction.Text = string.Empty;
            reason = salesRadioButton.ContentAsString();
        }
    }
}
