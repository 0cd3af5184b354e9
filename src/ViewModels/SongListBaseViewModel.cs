/*
 * Holds a searchable, grouped song list for one songbook. Setting Songbook calls Init, which loads
 * AllSongs and FavSongs and then FilterSongs. Changing SearchFilter or toggling FavoritesOnly
 * rebuilds SongList from the chosen source on a background task. Each row gets FavoriteUpdated as
 * its callback, so derived classes can react when a row's favorite state changes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using VideokeSB.CustomControls;
using VideokeSB.Resource;
using VideokeSB.Songbook;
using VideokeSB.Utils;
using Xamarin.Forms;

namespace VideokeSB.ViewModels
{
    public class SongListBaseViewModel : NotifyPropertyChanged
    {
        private readonly IGoogleInterstitialLoader _googleInterstitial;
        private string _searchFilter;
        private ObservableCollection<SongListGroupViewModel> _songList;
        private ISongbook _songbook;
        private bool _favoritesOnly;
        private bool _isBusy;
        /// <summary>
        /// _filterRun numbers each FilterSongs call, and the lock guards the check that only the
        /// newest call publishes its result.
        /// </summary>
        private readonly object _filterLock = new object();
        private int _filterRun;

        public SongListBaseViewModel()
        {
            _googleInterstitial = DependencyService.Get<IGoogleInterstitialLoader>(DependencyFetchTarget.NewInstance);
            _googleInterstitial.RequestNewInterstitial("YOUR_INTERSTITIAL_AD_UNIT_ID");
        }

        public string SearchFilter
        {
            get => _searchFilter;
            set
            {
                // The new value is stored before filtering, so FilterSongs reads the text just
                // typed.
                Set(ref _searchFilter, value);
                SearchSongs();
            }
        }

        public List<PreLoadedSong> AllSongs { get; set; }

        public List<PreLoadedSong> FavSongs { get; set; }

        public ObservableCollection<SongListGroupViewModel> SongList
        {
            get => _songList;
            set => Set(ref _songList, value);
        }

        public ISongbook Songbook
        {
            get => _songbook;
            set
            {
                // The book is stored first because Init reads Songbook.
                Set(ref _songbook, value);
                Init();
            }
        }

        public bool FavoritesOnly
        {
            get => _favoritesOnly;
            set => Set(ref _favoritesOnly, value);
        }

        public bool IsBusy
        {
            get => _isBusy;
            set => Set(ref _isBusy, value);
        }

        /// <summary>
        /// Each get returns a new Command bound to ToggleFavorites.
        /// </summary>
        public ICommand ToggleFavoritesCommand => new Command(ToggleFavorites);

        /// <summary>
        /// If an interstitial is already loaded, it is shown on every load.
        /// </summary>
        protected virtual void Init()
        { 
            if (_googleInterstitial.IsLoaded())
            {
                _googleInterstitial.Show();
            }

            AllSongs = Songbook.PreLoadedSongs.ToList();
            FavSongs = Songbook.FavoriteSongs;
            FilterSongs();
        }

        /// <summary>
        /// Only re-reads the favorites, and callers must run FilterSongs for the view to change.
        /// </summary>
        public virtual void RefreshFavorite()
        {
            FavSongs = Songbook.FavoriteSongs;
        }

        private void ToggleFavorites()
        {
            FavoritesOnly = !FavoritesOnly;

            // Favorites are re-read only when switching into favorites-only mode, just before
            // FilterSongs uses them as the source.
            if(FavoritesOnly)
            {
                RefreshFavorite();
            }

            if (_googleInterstitial.IsLoaded())
            {
                _googleInterstitial.Show();
            }

            FilterSongs();
        }

        private void SearchSongs()
        {
            FilterSongs();
        }

        /// <summary>
        /// async void: callers can't await it, and overlapping calls may finish out of order, so
        /// only the latest call replaces the list.
        /// </summary>
        protected async void FilterSongs()
        {
            // For example, call A gets run 1 and call B gets run 2. If A ends after B, 1 does not
            // equal 2, so A's list is dropped.
            int run = System.Threading.Interlocked.Increment(ref _filterRun);
            await System.Threading.Tasks.Task.Run(() =>
            {
                IsBusy = true;

                var search = FavoritesOnly ? FavSongs : AllSongs;

                IEnumerable<PreLoadedSong> filteredSearch;
                if (!string.IsNullOrEmpty(SearchFilter))
                {
                    // A song matches if the filter text appears anywhere in its title or its
                    // artist, ignoring case.
                    filteredSearch = search.Where(x => x.Title.IndexOf(SearchFilter, StringComparison.InvariantCultureIgnoreCase) >= 0 ||
                                                       x.Artist.IndexOf(SearchFilter, StringComparison.InvariantCultureIgnoreCase) > -1);
                }
                else
                {
                    filteredSearch = search;
                }

                // Favorite ids decide each row's IsFav, and a null FavSongs marks no row.
                List<int> favSongList = FavSongs?.Select(x => x.Id).ToList() ?? new List<int>();

                var songList = new List<SongListGroupViewModel>();
                SongListGroupViewModel group = null;

                int counter = 0;
                foreach (var item in filteredSearch)
                {
                    // A new group starts only when no group yet has the title's first character.
                    // Titles must be non-empty, because First throws on an empty string.
                    if (group == null || songList.All(x => x.GroupName != item.Title.First().ToString()))
                    {
                        group = new SongListGroupViewModel { GroupName = item.Title.First().ToString() };
                        songList.Add(group);
                    }

                    // The rows take Songbook, and SongListItemViewModel throws if it is null.
                    group.Add(new SongListItemViewModel(Songbook)
                    {
                        Song = item,
                        Title = item.Title,
                        Artist = item.Artist,
                        Number = item.Number,
                        Volume = item.Volume,
                        IsOdd = counter % 2 == 0,
                        IsFav = favSongList.Contains(item.Id),
                        FavoriteUpdated = FavoriteUpdated,
                    });

                    counter++;
                }
                lock (_filterLock)
                {
                    if (run == _filterRun)
                    {
                        SongList = new ObservableCollection<SongListGroupViewModel>(songList);
                    }
                }
                // IsBusy is cleared even when this run's list was dropped, so a newer run that is
                // still working may show as not busy.
                IsBusy = false;
            });
        }

        /// <summary>
        /// Re-reads the favorites only, without rebuilding SongList.
        /// </summary>
        public virtual void FavoriteUpdated(SongListItemViewModel songListItem)
        {
            FavSongs = Songbook.FavoriteSongs;
        }
    }
}
