namespace VideokeSB.Pages {
	[global::Xamarin.Forms.Xaml.XamlCompilation(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
	public partial class MainMasterDetailPage : global::Xamarin.Forms.MasterDetailPage {
		public MainMasterDetailPage() {
			this.InitializeComponent();
			this.MasterPage.ListView.ItemSelected += ListView_ItemSelected;
		}
		void ListView_ItemSelected(object sender, global::Xamarin.Forms.SelectedItemChangedEventArgs e) {
			// Ignores the null selection raised when the list is cleared below.
			if (!(e.SelectedItem is VideokeSB.ViewModels.SongListBaseViewModel selectedPage))
				return;
			if (this.Detail is global::Xamarin.Forms.NavigationPage detail)
				detail.CurrentPage.BindingContext = selectedPage;
			this.IsPresented = false;
			// Clearing the selection lets the same category be picked again, since ItemSelected
			// only fires on a change; the handler then runs again with null and returns early.
			this.MasterPage.ListView.SelectedItem = null;
		}
	}
}
