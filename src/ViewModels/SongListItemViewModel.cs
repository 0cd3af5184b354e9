/*
 * Represents one song row with its display fields and favorite state. The favorite command asks
 * the songbook to toggle the song, stores the returned state in IsFav, and then tells the owning
 * list through FavoriteUpdated.
 */
using System;
using System.Windows.Input;
using VideokeSB.Resource;
using VideokeSB.Songbook;
using Xamarin.Forms;

namespace VideokeSB.ViewModels
{
    public class SongListItemViewModel : NotifyPropertyChanged
    {
        private readonly ISongbook _songbook;
        private string _title;
        private string _artist;
        private string _number;
        private string _volume;
        private bool _isFav;

        public SongListItemViewModel(ISongbook songbook)
        {
            // The songbook is required because AddToFavorite calls it with no null check.
            _songbook = songbook ?? throw new ArgumentNullException(nameof(songbook));
        }

        public PreLoadedSong Song { get; set; }
        public bool IsOdd { get; set; }

        public string Title { get => _title; set => Set(ref _title, value); }
        public string Artist { get => _artist; set => Set(ref _artist, value); }
        public string Number { get => _number; set => Set(ref _number, value); }
        public string Volume { get => _volume; set => Set(ref _volume, value); }

        public bool IsFav { get => _isFav; set => Set(ref _isFav, value); }
        public string Like => "\uF164";

        /// <summary>
        /// Set by the list that builds the row, and skipped when it is unset.
        /// </summary>
        public Action<SongListItemViewModel> FavoriteUpdated { get; set; } 

        /// <summary>
        /// Each get returns a new Command.
        /// </summary>
        public ICommand FavoriteCommand => new Command(AddToFavorite);

        private void AddToFavorite()
        {
            // IsFav is assigned before the callback runs, so the handler sees the new state.
            IsFav = _songbook.AddToFavorites(this);
            FavoriteUpdated?.Invoke(this);
        }
    }
}
