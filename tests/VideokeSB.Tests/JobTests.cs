/*
 * Drives the app the way taps would: each test calls Start to build App, show its main page and
 * send start, then reaches pages through Find, Rows and Tap and checks lists, colours, alerts,
 * action sheets and the modal stack. Each alert and action sheet the app raises is captured in
 * Alerts or Sheets, and the code awaiting it resumes only when the test calls SetResult on it.
 * Favorites and settings written in a test are read back by a later Start in the same test,
 * because PhoneTest gives each test a data folder of its own.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using VideokeSB.CustomControls;
using VideokeSB.Pages;
using VideokeSB.Phone;
using VideokeSB.Resource;
using VideokeSB.Songbook;
using VideokeSB.Utils;
using VideokeSB.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xunit;

namespace VideokeSB.Tests
{
    /// <summary>
    /// One test for each job of the app, through App and its pages as a person's taps reach them.
    /// </summary>
    public class JobTests : PhoneTest
    {
        /// <summary>
        /// Flattens the grouped ItemsSource into its songs in display order, group after group; the
        /// cast holds only while the list is bound to SongListGroupViewModel groups whose items
        /// carry a Song.
        /// </summary>
        private static List<PreLoadedSong> Songs(ListView list)
        {
            return ((IEnumerable<SongListGroupViewModel>)list.ItemsSource).SelectMany(x => x).Select(x => x.Song).ToList();
        }

        /// <summary>
        /// Collects the text of every label in a row, in descendant order, so a row's title,
        /// artist, volume and number can be compared as one array.
        /// </summary>
        private static string[] Texts(ViewCell row)
        {
            return Find<Label>(row.View).Select(x => x.Text).ToArray();
        }

        /// <summary>
        /// At start the song page shows Platinum: every preloaded song in title order, split into
        /// at least five groups with distinct names, each title starting with its group's name.
        /// Rows alternate background colours, the first row #333333 and the second #1B1B1B.
        /// </summary>
        [Fact]
        public void SongListAtStartShowsPlatinumGroupedByFirstLetter()
        {
            var page = SongPage(Start());
            var list = Find<ListView>(page).Single();
            var groups = ((IEnumerable<SongListGroupViewModel>)list.ItemsSource).ToList();

            Assert.Equal("Platinum", Find<Label>(NavigationPage.GetTitleView(page)).Single().Text);
            Assert.Equal(new Platinum().PreLoadedSongs, Songs(list));
            // Songs keeps display order, so comparing it with an OrderBy of itself checks that the
            // rows are sorted by title.
            Assert.Equal(Songs(list).OrderBy(x => x.Title), Songs(list));
            Assert.True(groups.Count >= 5);
            Assert.Equal(groups.Select(x => x.GroupName).Distinct(), groups.Select(x => x.GroupName));
            Assert.All(groups, group => Assert.All(group, song => Assert.StartsWith(group.GroupName, song.Title)));
            var rows = Rows(list);
            Assert.Equal(new[] { "Always", "Atlantic Starr", "Vol. 1", "10003" }, Texts(rows[0]));
            Assert.Equal(Color.FromHex("#333333"), rows[0].View.BackgroundColor);
            Assert.Equal(Color.FromHex("#1B1B1B"), rows[1].View.BackgroundColor);
        }

        /// <summary>
        /// Search ignores case and matches either field: "BON" keeps three songs by artist, "love"
        /// keeps one by title, and clearing the text brings back all 20 songs.
        /// </summary>
        [Fact]
        public void SearchKeepsSongsWhoseTitleOrArtistHoldTheTextInAnyCase()
        {
            var page = SongPage(Start());
            var list = Find<ListView>(page).Single();
            var searchBar = Find<SearchBar>(page).Single();

            searchBar.Text = "BON";
            PhonePlatform.Settle();
            Assert.Equal(new[] { "Bon Jovi", "Bon Jovi", "Bonnie Tyler" }, Songs(list).Select(x => x.Artist));

            searchBar.Text = "love";
            PhonePlatform.Settle();
            Assert.Equal(new[] { "Endless Love" }, Songs(list).Select(x => x.Title));

            searchBar.Text = "";
            PhonePlatform.Settle();
            Assert.Equal(20, Songs(list).Count);
        }

        /// <summary>
        /// Tapping the like button on the third row flips IsFav, and with it the icon colour and
        /// the context action's text; the context action flips it back again.
        /// </summary>
        [Fact]
        public void LikeButtonAndContextActionToggleAFavoriteThatIsKept()
        {
            var list = Find<ListView>(SongPage(Start())).Single();
            var row = Rows(list)[2];
            var song = (SongListItemViewModel)row.BindingContext;
            var like = Find<ImageButton>(row.View).Single();

            Tap(like);
            Assert.True(song.IsFav);
            Assert.Equal(Color.FromHex("#FFAC73"), ((FontImageSource)like.Source).Color);
            Assert.Equal("Unfavorite", row.ContextActions.Single().Text);

            Tap(like);
            Assert.False(song.IsFav);
            Assert.Equal(Color.FromHex("#616161"), ((FontImageSource)like.Source).Color);
            Assert.Equal("Favorite", row.ContextActions.Single().Text);

            ((IMenuItemController)row.ContextActions.Single()).Activate();
            Assert.True(song.IsFav);

            // A new App on the same data folder rebuilds the list, and only row index 2 is marked,
            // so the last toggle was saved.
            var again = Rows(Find<ListView>(SongPage(Start())).Single());
            Assert.Equal(new[] { false, false, true, false }, again.Take(4).Select(x => ((SongListItemViewModel)x.BindingContext).IsFav));
        }

        /// <summary>
        /// A Megapro favorite saved before start must stay out of the filter, which shows just the
        /// two Platinum rows liked by tap, in list order: row 1 before row 4 though row 4 was
        /// tapped first. The button's glyph differs while the filter is on and returns, with all 20
        /// songs, when it is off.
        /// </summary>
        [Fact]
        public void TitleBarButtonShowsOnlyThisSongbooksFavorites()
        {
            var megapro = new Megapro();
            FavoritesManager.Instance.ToggleFavorite(megapro.PreLoadedSongs.First());
            var page = SongPage(Start());
            var list = Find<ListView>(page).Single();
            var rows = Rows(list);
            Tap(Find<ImageButton>(rows[4].View).Single());
            Tap(Find<ImageButton>(rows[1].View).Single());
            var button = Find<Button>(NavigationPage.GetTitleView(page)).Single();
            var allGlyph = ((FontImageSource)button.ImageSource).Glyph;

            Tap(button);
            Assert.Equal(new[] { rows[1], rows[4] }.Select(x => ((SongListItemViewModel)x.BindingContext).Song), Songs(list));
            Assert.NotEqual(allGlyph, ((FontImageSource)button.ImageSource).Glyph);

            Tap(button);
            Assert.Equal(20, Songs(list).Count);
            Assert.Equal(allGlyph, ((FontImageSource)button.ImageSource).Glyph);
        }

        /// <summary>
        /// Picking the second menu row loads Megapro, closes the flyout and clears the selection;
        /// the loop does it twice, so a pick of the row that is already current is checked too.
        /// </summary>
        [Fact]
        public void SideMenuSwitchesSongbookAndClosesItself()
        {
            var app = Start();
            var master = (MainMasterDetailPage)app.MainPage;
            var menu = ((SideNavigationPage)master.Flyout).ListView;

            for (int i = 0; i < 2; i++)
            {
                master.IsPresented = true;
                // NotifyRowTapped sends the same tap a finger on row 1 would, with IsPresented set
                // first so the flyout is open.
                menu.NotifyRowTapped(1, Rows(menu)[1]);
                PhonePlatform.Settle();

                var page = SongPage(app);
                Assert.Equal("Megapro", Find<Label>(NavigationPage.GetTitleView(page)).Single().Text);
                Assert.Equal(new Megapro().PreLoadedSongs, Songs(Find<ListView>(page).Single()));
                Assert.False(master.IsPresented);
                // SelectedItem must be back to null, since ItemSelected fires only when the
                // selection changes and the second pass taps the same row.
                Assert.Null(menu.SelectedItem);
            }
        }

        /// <summary>
        /// The song page's appearing pushes the tutorial as the only modal page; a swipe moves the
        /// strip one page of 300 only when it goes left far enough, and the strip stops at its last
        /// page.
        /// </summary>
        [Fact]
        public void TutorialPopupPagesBySwipesAndCloses()
        {
            var app = Start();
            SongPage(app).SendAppearing();
            PhonePlatform.Settle();
            var popup = Assert.IsType<GettingStartedPage>(app.MainPage.Navigation.ModalStack.Single());
            Show(popup);
            var strip = Find<StackLayout>(popup).Single(x => x.GestureRecognizers.Count > 0);
            // Sends one whole pan: start, a move of dx, the platform run for the given time so the
            // gesture has a duration, then completion.
            void Swipe(double dx, int milliseconds)
            {
                var pan = (IPanGestureController)strip.GestureRecognizers.Single();
                pan.SendPanStarted(strip, 1);
                pan.SendPan(strip, dx, 0, 1);
                PhonePlatform.Run(TimeSpan.FromMilliseconds(milliseconds));
                pan.SendPanCompleted(strip, 1);
                PhonePlatform.Settle();
            }

            // A right swipe on the first page and a short left swipe of 50 both leave the strip at
            // 0; a left swipe of 100 moves it to -300.
            Swipe(100, 150);
            Assert.Equal(0, strip.X);
            Swipe(-50, 150);
            Assert.Equal(0, strip.X);
            Swipe(-100, 150);
            Assert.Equal(-300, strip.X);
            // Six more swipes would reach -2100 without a limit, but the strip stops at -1800, so
            // there are seven pages, 0 to -1800, and the last swipe changes nothing.
            for (int i = 0; i < 6; i++)
            {
                Swipe(-100, 150);
            }

            Assert.Equal(-1800, strip.X);
            // Turning the switch on before closing saves NeverShowTutorial, so the next start's
            // appearing pushes no modal page.
            Find<Switch>(popup).Single().IsToggled = true;
            Tap(Find<Button>(popup).Single());
            Assert.True(Settings.NeverShowTutorial);
            Assert.Empty(app.MainPage.Navigation.ModalStack);

            app = Start();
            SongPage(app).SendAppearing();
            PhonePlatform.Settle();
            Assert.Empty(app.MainPage.Navigation.ModalStack);
        }

        /// <summary>
        /// Start counts as the first start, so four resumes bring no prompt and the fifth resume,
        /// the sixth start or resume, brings the rating alert.
        /// </summary>
        [Fact]
        public void RatingPromptComesOnTheSixthStartOrResume()
        {
            // Console output is captured because accepting the prompt writes the text the test
            // looks for there; the finally puts the old writer back.
            var console = Console.Out;
            var output = new StringWriter();
            Console.SetOut(output);
            try
            {
                var app = Start();
                AlertArguments Resume()
                {
                    app.SendResume();
                    PhonePlatform.Settle();
                    return Alerts.LastOrDefault();
                }

                for (int i = 0; i < 4; i++)
                {
                    Resume();
                }

                Assert.Empty(Alerts);
                var alert = Resume();
                Assert.Equal("Rate Us!", alert.Accept);
                // Accepting sets HasRated, and the resume after it adds no alert.
                alert.SetResult(true);
                PhonePlatform.Settle();
                Assert.True(Settings.HasRated);
                Assert.Contains("market://details?id=com.zenverel.VideokeSB", output.ToString());
                Resume();
                Assert.Single(Alerts);

                // With HasRated cleared the prompt comes on the next resume; declining brings a
                // "later" alert, which is accepted, and declining the next prompt brings a last
                // alert whose refusal sets NeverShowRatingQuestion, for five alerts in all and
                // none on the resume after.
                Settings.HasRated = false;
                Resume().SetResult(false);
                PhonePlatform.Settle();
                Assert.Equal("I will rate you later...", Alerts.Last().Accept);
                Alerts.Last().SetResult(true);
                PhonePlatform.Settle();
                Resume().SetResult(false);
                PhonePlatform.Settle();
                Assert.Equal("Ain't Nobody Got Time for That", Alerts.Last().Cancel);
                Alerts.Last().SetResult(false);
                PhonePlatform.Settle();
                Assert.Equal(5, Alerts.Count);
                Resume();
                Assert.Equal(5, Alerts.Count);
                Assert.True(Settings.NeverShowRatingQuestion);
            }
            finally
            {
                Console.SetOut(console);
            }
        }

        /// <summary>
        /// Interstitial loader registered in place of the app's: it reports an ad as always loaded
        /// and counts Show calls in a static field, so the count carries across instances and tests
        /// until reset.
        /// </summary>
        private class LoadedInterstitial : IGoogleInterstitialLoader
        {
            public static int Shown;

            public void RequestNewInterstitial(string AdUnitId)
            {
            }

            public bool IsLoaded() => true;

            public void Show() => Shown++;
        }

        /// <summary>
        /// The favorites list holds songs from both songbooks, in an order other than the one they
        /// were added in, all marked. Removing asks first: yes drops the song, no keeps it.
        /// </summary>
        [Fact]
        public void FavoritesViewModelListsEveryFavoriteAndAsksBeforeRemoving()
        {
            var platinum = new Platinum().PreLoadedSongs.ToList();
            var megapro = new Megapro().PreLoadedSongs.ToList();
            foreach (var song in new[] { platinum[5], megapro[0], platinum[0] })
            {
                FavoritesManager.Instance.ToggleFavorite(song);
            }

            Start();
            // Registered after Start and Shown reset to zero, so only Show calls from here on are
            // counted.
            DependencyService.Register<IGoogleInterstitialLoader, LoadedInterstitial>();
            LoadedInterstitial.Shown = 0;
            var favorites = new FavoritesViewModel { Songbook = new Platinum() };
            PhonePlatform.Settle();
            // items is taken once, before any removal, so later indexes still point into this
            // first list.
            var items = favorites.SongList.SelectMany(x => x).ToList();
            Assert.Equal(new[] { megapro[0], platinum[0], platinum[5] }, items.Select(x => x.Song));
            Assert.All(items, x => Assert.True(x.IsFav));

            items[0].FavoriteCommand.Execute(null);
            PhonePlatform.Settle();
            Assert.Equal("Remove to favorites?", Alerts.Single().Message);
            Alerts.Single().SetResult(true);
            PhonePlatform.Settle();
            Assert.Equal(new[] { platinum[0], platinum[5] }, favorites.SongList.SelectMany(x => x).Select(x => x.Song));

            // items[1] is platinum[0]; declining the alert keeps it a favorite, leaving two saved
            // favorites.
            items[1].FavoriteCommand.Execute(null);
            PhonePlatform.Settle();
            Alerts.Last().SetResult(false);
            PhonePlatform.Settle();
            Assert.True(items[1].IsFav);
            Assert.Equal(2, FavoritesManager.Instance.GetFavorites().Count);

            // After these three RefreshFavorite calls no ad has shown, and the next call shows
            // exactly one.
            for (int i = 0; i < 3; i++)
            {
                favorites.RefreshFavorite();
            }

            Assert.Equal(0, LoadedInterstitial.Shown);
            favorites.RefreshFavorite();
            PhonePlatform.Settle();
            Assert.Equal(1, LoadedInterstitial.Shown);
        }

        /// <summary>
        /// The new-songs list holds ResourceLoader's new songs in the same order, with only the
        /// song favored beforehand marked.
        /// </summary>
        [Fact]
        public void NewSongsViewModelListsTheNewSongsWithFavoritesMarked()
        {
            var newSongs = Resource.ResourceLoader.GetNewSongs().ToList();
            FavoritesManager.Instance.ToggleFavorite(newSongs[2]);

            var viewModel = new NewSongsViewModel { Songbook = new Platinum() };
            PhonePlatform.Settle();
            var items = viewModel.SongList.SelectMany(x => x).ToList();
            Assert.Equal(newSongs, items.Select(x => x.Song));
            Assert.Equal(new[] { newSongs[2] }, items.Where(x => x.IsFav).Select(x => x.Song));
        }

        /// <summary>
        /// The command offers Platinum and Megapro in an action sheet; picking the current one or
        /// Cancel keeps the same Songbook instance, and only Megapro replaces it and reloads the
        /// list.
        /// </summary>
        [Fact]
        public void ChangeSongbookCommandSwitchesOnlyToTheOtherSongbook()
        {
            var viewModel = (SongListViewModel)SongPage(Start()).BindingContext;
            var platinum = viewModel.Songbook;
            // Runs the command, checks the sheet's buttons and answers the newest sheet with the
            // given button text.
            void Pick(string button)
            {
                viewModel.ChangeSongbookCommand.Execute(null);
                PhonePlatform.Settle();
                Assert.Equal(new[] { "Platinum", "Megapro" }, Sheets.Last().Buttons);
                Sheets.Last().SetResult(button);
                PhonePlatform.Settle();
            }

            Pick("Platinum");
            Assert.Same(platinum, viewModel.Songbook);
            Pick("Cancel");
            Assert.Same(platinum, viewModel.Songbook);
            Pick("Megapro");
            Assert.IsType<Megapro>(viewModel.Songbook);
            Assert.Equal(new Megapro().PreLoadedSongs, viewModel.SongList.SelectMany(x => x).Select(x => x.Song));
        }

        /// <summary>
        /// MainTabPage opens on its Megapro tab; showing it pushes two modal pages, and
        /// disappearing and appearing again pushes none. One tap on the top modal page's button
        /// leaves the stack empty.
        /// </summary>
        [Fact]
        public void MainTabPageOpensOnMegaproAndPushesTheTutorialOnce()
        {
            var app = Start();
            var tabs = new MainTabPage();
            app.MainPage = tabs;
            Assert.Equal("Megapro", tabs.CurrentPage.Title);

            Show(tabs);
            var pushed = app.MainPage.Navigation.ModalStack.Count;
            Assert.Equal(2, pushed);
            tabs.SendDisappearing();
            tabs.SendAppearing();
            PhonePlatform.Settle();
            Assert.Equal(pushed, app.MainPage.Navigation.ModalStack.Count);

            Tap(Find<Button>(app.MainPage.Navigation.ModalStack.Last()).Single());
            Assert.Empty(app.MainPage.Navigation.ModalStack);
        }

        /// <summary>
        /// The carousel tutorial, pushed directly, saves the switch to NeverShowTutorial and closes
        /// itself on one button tap.
        /// </summary>
        [Fact]
        public void CarouselTutorialSavesTheSwitchAndCloses()
        {
            var app = Start();
            var carousel = new GettingStartedCarouselPage();
            app.MainPage.Navigation.PushModalAsync(carousel);
            PhonePlatform.Settle();

            Find<Switch>(carousel).Single().IsToggled = true;
            Tap(Find<Button>(carousel).Single());
            Assert.True(Settings.NeverShowTutorial);
            Assert.Empty(app.MainPage.Navigation.ModalStack);
        }
    }
}
