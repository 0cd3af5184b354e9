/*
 * Binds a new navigation view model and exposes the XAML list so another page can handle its
 * selection.
 */
using VideokeSB.ViewModels;
using Xamarin.Forms;

namespace VideokeSB.Pages {
	public partial class SideNavigationPage : ContentPage {
		public ListView ListView;
		public SideNavigationPage() {
			this.InitializeComponent();
			BindingContext = new SideNavigationViewModel();
			ListView = MenuItemsListView;
		}
	}
}
