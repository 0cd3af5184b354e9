/*
 * Wraps the song ListView, turning on Android fast scrolling and letting callers show or hide its
 * refresh indicator.
 */
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.Xaml;

namespace VideokeSB.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FilteredListView : StackLayout
    {
        public FilteredListView()
        {
            InitializeComponent();
            // This setting applies only on Android and has no effect on other platforms.
            SongListView.On<Android>().SetIsFastScrollEnabled(true);
        }

        public void ShowUpdating()
        {
            // This only shows the indicator and does not start any reload.
            SongListView.IsRefreshing = true;
        }

        public void HideUpdating()
        {
            SongListView.IsRefreshing = false;
        }
    }
}
