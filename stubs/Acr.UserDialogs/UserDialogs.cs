// Stand-in for the Acr.UserDialogs package, which is not served here: only the member the app
// calls, shown through Xamarin.Forms as an alert on the app's current page.
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Acr.UserDialogs
{
    public class UserDialogs
    {
        public static UserDialogs Instance { get; } = new UserDialogs();

        public Task<bool> ConfirmAsync(string message, string title, string okText, string cancelText)
        {
            var page = Application.Current.MainPage;
            var current = page.Navigation.ModalStack.LastOrDefault() ?? page;
            return current.DisplayAlert(title, message, okText, cancelText);
        }
    }
}
