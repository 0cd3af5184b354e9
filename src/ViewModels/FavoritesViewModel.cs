/*
 * Drives the favorites list, building both the full list and the favorites list from the stored
 * favorites so that every shown row starts marked as a favorite. Unfavoriting a row asks the user
 * to confirm, then removes the song from both lists and rebuilds the view; declining runs the
 * row's favorite command again. Every fourth or later call to RefreshFavorite shows an
 * interstitial ad if one is loaded, then requests the next one.
 */
using Acr.UserDialogs;
using System.Collections.Generic;
using System.Linq;
using VideokeSB.CustomControls;
using VideokeSB.Resource;
using VideokeSB.Utils;
using Xamarin.Forms;

namespace VideokeSB.ViewModels
{
    public class FavoritesViewModel : SongListBaseViewModel
    {
        IGoogleInterstitialLoader googleInterstitial;
        /// <summary>
        /// Counts RefreshFavorite calls since the last ad was shown; it resets to 0 only when an ad
        /// is actually shown.
        /// </summary>
        int loadCount = 0;

        public FavoritesViewModel()
        {
            googleInterstitial = DependencyService.Get<IGoogleInterstitialLoader>(DependencyFetchTarget.NewInstance);
            googleInterstitial.RequestNewInterstitial("YOUR_INTERSTITIAL_AD_UNIT_ID");
        }

        protected override void Init()
        {
            // Each GetFavorites call goes through its own ToList, so AllSongs and FavSongs are
            // separate lists and the removal below must touch both.
            AllSongs = FavoritesManager.Instance.GetFavorites().OrderBy(x => x.Title).ThenBy(x =>x.Artist).ToList();
            FavSongs = FavoritesManager.Instance.GetFavorites().OrderBy(x => x.Title).ThenBy(x => x.Artist).ToList();
            FilterSongs();
        }

        public override void RefreshFavorite()
        {
            Init();

            loadCount++;
            // The counter is incremented first, so the fourth call (loadCount 4) is the first that
            // can show an ad. If no ad is loaded, the count keeps growing and the next call that
            // finds one loaded shows it.
            if (loadCount > 3 && googleInterstitial != null && googleInterstitial.IsLoaded())
            {
                googleInterstitial.Show();
                googleInterstitial.RequestNewInterstitial("YOUR_INTERSTITIAL_AD_UNIT_ID");
                loadCount = 0;
            }
        }

        public override async void FavoriteUpdated(SongListItemViewModel songListItem)
        {
            // Only an unfavorite asks for confirmation, and adding a favorite falls through with
            // nothing done here.
            if (songListItem.IsFav == false)
            {
                var result = await UserDialogs.Instance.ConfirmAsync("Remove to favorites?", "Unfavorite", "Yes, I hate it!", "No! You bastard.");
                if(result)
                {
                    AllSongs.Remove(songListItem.Song);
                    FavSongs.Remove(songListItem.Song);
                    FilterSongs();
                }
                else
                {
                    // Re-running the command calls AddToFavorites again and re-enters this method
                    // through the callback, which acts only if IsFav is still false.
                    songListItem.FavoriteCommand.Execute(null);
                }
            }
        }
    }
}
