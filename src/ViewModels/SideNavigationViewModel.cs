/*
 * Builds the side menu, where each entry is a song list view model bound to its own songbook.
 */
using System.Collections.ObjectModel;
using VideokeSB.Songbook;

namespace VideokeSB.ViewModels
{
    public class SideNavigationViewModel : NotifyPropertyChanged
    {
        public ObservableCollection<SongListBaseViewModel> MenuItems { get; }

        public SideNavigationViewModel()
        {
            // The object initializer sets Songbook after the constructor has run, and that
            // setter's Init call loads the book's songs.
            MenuItems = new ObservableCollection<SongListBaseViewModel>
            {
                new SongListBaseViewModel { Songbook = new Platinum() },
                new SongListBaseViewModel { Songbook = new Megapro() }
            };
        }
    }
}
