/*
 * Binds the selected song list view model to the detail page's current page, then closes the menu
 * and clears the selection.
 */
using VideokeSB.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VideokeSB.Pages {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MainMasterDetailPage : MasterDetailPage {
		public MainMasterDetailPage() {
			this.InitializeComponent();
			this.MasterPage.ListView.ItemSelected += ListView_ItemSelected;
		}
		void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e) {
			if (!(e.SelectedItem is SongListBaseViewModel selectedViewModel))
				return;
			if (this.Detail is NavigationPage detail)
				detail.CurrentPage.BindingContext = selectedViewModel;
			this.IsPresented = false;
			// Lets the same item be picked again; the null selection this raises is dropped by the
			// type check above.
			this.MasterPage.ListView.SelectedItem = null;
		}
	}
}
