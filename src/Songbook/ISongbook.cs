/*
 * A named songbook with its preloaded songs, a favorites list, and a method for adding favorites.
 */
using System.Collections.Generic;
using VideokeSB.ViewModels;
using VideokeSB.Resource;

namespace VideokeSB.Songbook
{
    public interface ISongbook
    {
        IEnumerable<PreLoadedSong> PreLoadedSongs { get; }

        List<PreLoadedSong> FavoriteSongs { get; }

        bool AddToFavorites(SongListItemViewModel item);

        string Name { get; }
    }
}
