/*
 * Checks rules that sit below the pages: how each songbook orders its songs, where favorites and
 * settings are stored, and the pair of outputs each converter gives. Stored state follows the
 * XDG_DATA_HOME folder, so pointing it at a sub-folder shows defaults and pointing it back shows
 * the saved values again.
 */
using System;
using System.Globalization;
using System.Linq;
using VideokeSB.Songbook;
using VideokeSB.Utils;
using VideokeSB.ViewModels;
using Xamarin.Forms;
using Xunit;

namespace VideokeSB.Tests
{
    /// <summary>
    /// Inherits PhoneTest for a data folder of its own, so stored favorites and settings start
    /// empty.
    /// </summary>
    public class RuleTests : PhoneTest
    {
        /// <summary>
        /// Each songbook is sorted by title and then artist, so the two songs titled "Always" come
        /// by artist, and no Id appears in both songbooks.
        /// </summary>
        [Fact]
        public void EachSongbookListsItsOwnSongsByTitleThenArtist()
        {
            var platinum = new Platinum().PreLoadedSongs.ToList();
            var megapro = new Megapro().PreLoadedSongs.ToList();

            Assert.Equal(platinum.OrderBy(x => x.Title).ThenBy(x => x.Artist), platinum);
            Assert.Equal(megapro.OrderBy(x => x.Title).ThenBy(x => x.Artist), megapro);
            Assert.Equal(new[] { "Atlantic Starr", "Bon Jovi" }, platinum.Where(x => x.Title == "Always").Select(x => x.Artist));
            Assert.Empty(platinum.Select(x => x.Id).Intersect(megapro.Select(x => x.Id)));
            Assert.Contains(megapro, x => x.Title == "Bohemian Rhapsody");
        }

        /// <summary>
        /// AddToFavorites returns true when it adds a song. Favorites and settings written here
        /// vanish when XDG_DATA_HOME points to a sub-folder and come back with the first folder.
        /// </summary>
        [Fact]
        public void FavoritesAndSettingsAreKeptInTheDataFolder()
        {
            var platinum = new Platinum();
            var megapro = new Megapro();
            var song = platinum.PreLoadedSongs.Last();
            Assert.True(platinum.AddToFavorites(new SongListItemViewModel(platinum) { Song = song }));
            Assert.True(megapro.AddToFavorites(new SongListItemViewModel(megapro) { Song = megapro.PreLoadedSongs.First() }));
            Settings.AppStartCount = 7;
            Settings.HasRated = Settings.NeverShowRatingQuestion = Settings.NeverShowTutorial = true;

            Environment.SetEnvironmentVariable("XDG_DATA_HOME", DataFolder + "/other");
            Assert.Empty(FavoritesManager.Instance.GetFavorites());
            Assert.Equal(0, Settings.AppStartCount);
            Assert.False(Settings.HasRated || Settings.NeverShowRatingQuestion || Settings.NeverShowTutorial);

            Environment.SetEnvironmentVariable("XDG_DATA_HOME", DataFolder);
            Assert.Equal(new[] { song }, new Platinum().FavoriteSongs);
            // Two favorites are stored, one from each songbook, though Platinum's FavoriteSongs
            // lists only its own.
            Assert.Equal(2, FavoritesManager.Instance.GetFavorites().Count);
            Assert.Equal(7, Settings.AppStartCount);
            Assert.True(Settings.HasRated && Settings.NeverShowRatingQuestion && Settings.NeverShowTutorial);

            // Adding a song that is already a favorite returns false and removes it, leaving
            // Platinum with none.
            Assert.False(platinum.AddToFavorites(new SongListItemViewModel(platinum) { Song = song }));
            Assert.Empty(new Platinum().FavoriteSongs);
        }

        /// <summary>
        /// Each converter maps true and false to a pair of values; BoolToStringConverter takes its
        /// pair from the parameter, the part before the colon for true and the part after it for
        /// false.
        /// </summary>
        [Fact]
        public void ConvertersGiveOneValueForTrueAndAnotherForFalse()
        {
            object Convert(IValueConverter converter, bool value, string parameter = null) =>
                converter.Convert(value, typeof(object), parameter, CultureInfo.InvariantCulture);

            Assert.Equal(Color.FromHex("#FFAC73"), Convert(new LikeColorConverter(), true));
            Assert.Equal(Color.FromHex("#616161"), Convert(new LikeColorConverter(), false));
            Assert.Equal("\uF164", Convert(new LikeIconConverter(), true));
            Assert.Equal("\uF022", Convert(new LikeIconConverter(), false));
            Assert.Equal("Unfavorite", Convert(new BoolToStringConverter(), true, "Unfavorite:Favorite"));
            Assert.Equal("Favorite", Convert(new BoolToStringConverter(), false, "Unfavorite:Favorite"));
            Assert.Equal(Color.FromHex("#333333"), Convert(new ListViewAlternateColorConverter(), true));
            Assert.Equal(Color.FromHex("#1B1B1B"), Convert(new ListViewAlternateColorConverter(), false));
        }
    }
}
