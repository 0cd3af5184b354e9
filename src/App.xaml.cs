/*
 * Sets up the root page and, on every start and resume, counts launches and prompts for a rating
 * once the count passes five, storing the answers in Settings.
 */
using VideokeSB.Pages;
using VideokeSB.Utils;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VideokeSB
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class App : Application
    {
        public App()
        {
            InitializeComponent();

            MainPage = new MainMasterDetailPage();
        }

        protected override void OnStart()
        {
            this.CheckForRating();
        }

        protected override void OnSleep()
        {
        }

        protected override void OnResume()
        {
            // Resume also increments the counter, so returning from the background counts as a
            // launch.
            this.CheckForRating();
        }

        /// <summary>
        /// Being async void, OnStart and OnResume return before the dialogs finish, and no caller
        /// can observe their exceptions.
        /// </summary>
        private async void CheckForRating()
        {
            Settings.AppStartCount++;

            // On the sixth call the count goes from 5 to 6 and the prompt can first appear.
            if (!Settings.NeverShowRatingQuestion && Settings.AppStartCount > 5 && !Settings.HasRated)
            {
                if (await Acr.UserDialogs.UserDialogs.Instance.ConfirmAsync("Are you enjoying this application?",
                                                                            "Rate Us",
                                                                            "Rate Us!",
                                                                            "I am in-capable of Rating"))
                {
                    // HasRated is set on every platform, but only Android opens the store page.
                    Settings.HasRated = true;

                    if (Device.RuntimePlatform == Device.Android)
                    {
                        Device.OpenUri(new System.Uri("market://details?id=com.zenverel.VideokeSB"));
                    }
                }
                else
                {
                    // Declining here sets NeverShowRatingQuestion; agreeing leaves it false so the
                    // prompt returns next launch.
                    Settings.NeverShowRatingQuestion = !await Acr.UserDialogs.UserDialogs.Instance.ConfirmAsync("Do you want to rate us later?",
                                                                                                                "Rate Us",
                                                                                                                "I will rate you later...",
                                                                                                                "Ain't Nobody Got Time for That");
                }
            }
        }
    }
}
