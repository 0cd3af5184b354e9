using System;
using System.Threading.Tasks;
using VideokeSB.Utils;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VideokeSB.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainTabPage : TabbedPage
    {
        private bool _tutorialShown;

        public MainTabPage()
        {
            InitializeComponent();
            // Index follows XAML child order, so this opens Megapro.
            CurrentPage = Children[1];
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            if (!_tutorialShown && !Settings.NeverShowTutorial)
            {
                await Task.Delay(1000);
                await Navigation.PushModalAsync(new GettingStartedPage());
                // OnAppearing fires again after the modal closes; this flag stops a repeat.
                _tutorialShown = true;
            }
        }
    }
}
