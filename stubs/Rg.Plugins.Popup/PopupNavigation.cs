// Stand-in for the Rg.Plugins.Popup package, which is not served here: popups are shown and closed
// through Xamarin.Forms' modal navigation of the application's main page, and only pages pushed
// here count as popups.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Services
{
    public class PopupNavigation
    {
        private readonly List<PopupPage> _popupStack = new List<PopupPage>();

        public static PopupNavigation Instance { get; } = new PopupNavigation();

        private static INavigation Navigation => Application.Current.MainPage.Navigation;

        public Task PushAsync(PopupPage page)
        {
            _popupStack.Add(page);
            return Navigation.PushModalAsync(page);
        }

        public async Task PopAllAsync()
        {
            // Popups closed by the back button are no longer shown.
            _popupStack.RemoveAll(x => !Navigation.ModalStack.Contains(x));
            if (_popupStack.Count == 0)
            {
                throw new InvalidOperationException("There is no popup to pop.");
            }

            while (Navigation.ModalStack.LastOrDefault() is PopupPage page && _popupStack.Remove(page))
            {
                await Navigation.PopModalAsync();
            }
        }
    }
}
