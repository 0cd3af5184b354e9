/*
 * Shows the getting-started popup one second after this page appears, once per page instance,
 * unless the never-show-tutorial setting is on.
 */
using Rg.Plugins.Popup.Services;

using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace VideokeSB.Pages
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SongListPage : ContentPage
	{
		private bool _tutorialShown;

		public SongListPage ()
		{
			InitializeComponent ();
		}

		protected override async void OnAppearing ()
		{
			base.OnAppearing ();

			if (!_tutorialShown && !Utils.Settings.NeverShowTutorial)
			{
				await Task.Delay(1000);

				await PopupNavigation.Instance.PushAsync(new GettingStartedPage ());

				// Set after the push, so later appearances of this page skip the popup.
				_tutorialShown = true;
			}
		}
	}
}
