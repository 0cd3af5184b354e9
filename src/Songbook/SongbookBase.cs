using System.Collections.Generic;
using System.Linq;
using VideokeSB.Resource;
using VideokeSB.Utils;
using VideokeSB.ViewModels;

namespace VideokeSB.Songbook
{
    /// <summary>
    /// What every songbook shares: its list ships as the resource of the same name, and its
    /// favorites live in the one favorites store.
    /// </summary>
    public abstract class SongbookBase : ISongbook
    {
        public abstract string Name { get; }

        public IEnumerable<PreLoadedSong> PreLoadedSongs => ResourceLoader.GetSongs(Name);

        public List<PreLoadedSong> FavoriteSongs => PreLoadedSongs.Intersect(FavoritesManager.Instance.GetFavorites()).ToList();

        public bool AddToFavorites(SongListItemViewModel item) => FavoritesManager.Instance.ToggleFavorite(item.Song);
    }
}
