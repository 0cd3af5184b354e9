// Stand-in for the Rg.Plugins.Popup package, which is not served here: popups are shown and closed
// through Xamarin.Forms' modal navigation of the application's main page.
using System.Linq;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Services
{
    public class PopupNavigation
    {
        public static PopupNavigation Instance { get; } = new PopupNavigation();

        private static INavigation Navigation => Application.Current.MainPage.Navigation;

        public Task PushAsync(PopupPage page)
        {
            return Navigation.PushModalAsync(page);
        }

        public async Task PopAllAsync()
        {
            while (Navigation.ModalStack.LastOrDefault() is PopupPage)
            {
                await Navigation.PopModalAsync();
            }
        }
    }
}
