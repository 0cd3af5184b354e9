namespace VideokeSB.Pages {
	public partial class SideNavigationPage : global::Xamarin.Forms.ContentPage {
		public global::Xamarin.Forms.ListView ListView;
		public SideNavigationPage() {
			this.InitializeComponent();
			// Replaces the view model set in the declaring markup, so that instance is not the one
			// bound.
			BindingContext = new global::VideokeSB.ViewModels.SideNavigationViewModel();
			ListView = MenuItemsListView;
		}
	}
}
