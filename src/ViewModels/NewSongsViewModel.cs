/*
 * Lists new songs from the resource loader in their given order, with sorted favorites used to
 * mark rows and for favorites-only mode.
 */
using System.Linq;
using VideokeSB.Resource;
using VideokeSB.Songbook;
using VideokeSB.Utils;
using Xamarin.Forms;

namespace VideokeSB.ViewModels
{
    public class NewSongsViewModel : SongListBaseViewModel
    {
        protected override void Init()
        {
            AllSongs = ResourceLoader.GetNewSongs().ToList();
            FavSongs = FavoritesManager.Instance.GetFavorites().OrderBy(x => x.Title).ThenBy(x => x.Artist).ToList();
            FilterSongs();
        }
    }
}
