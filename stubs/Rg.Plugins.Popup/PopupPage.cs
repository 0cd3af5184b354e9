// Stand-in for the Rg.Plugins.Popup package, which is not served here: a popup is a ContentPage
// shown over the app.
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Pages
{
    public class PopupPage : ContentPage
    {
    }
}
