/*
 * Shows the app's tabbed main screen opened on its second tab and, the first time it appears, a
 * getting-started popup after a one-second pause, unless the saved setting says never to show it.
 */
using System;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Services;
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
            // Index 1 is the second tab declared in the XAML, so at least two tabs must exist or
            // this throws.
            CurrentPage = Children[1];
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            if (!_tutorialShown && !Settings.NeverShowTutorial)
            {
                await Task.Delay(1000);
                await PopupNavigation.Instance.PushAsync(new GettingStartedPage());
                // OnAppearing may fire again after the tutorial closes; this flag stops a repeat.
                _tutorialShown = true;
            }
        }
    }
}
