using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using VideokeSB.Pages;
using VideokeSB.Phone;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace VideokeSB.Tests
{
    /// <summary>
    /// Starts Forms on the phone's platform stand-in, with a data folder of the test's own, and
    /// keeps the alerts and action sheets that the app shows.
    /// </summary>
    public abstract class PhoneTest : IDisposable
    {
        protected readonly string DataFolder = Directory.CreateTempSubdirectory().FullName;
        protected readonly List<AlertArguments> Alerts = new List<AlertArguments>();
        protected readonly List<ActionSheetArguments> Sheets = new List<ActionSheetArguments>();

        protected PhoneTest()
        {
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", DataFolder);
            PhonePlatform.Init();
            MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (page, args) => Alerts.Add(args));
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName, (page, args) => Sheets.Add(args));
        }

        public void Dispose()
        {
            MessagingCenter.Unsubscribe<Page, AlertArguments>(this, Page.AlertSignalName);
            MessagingCenter.Unsubscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName);
            Directory.Delete(DataFolder, true);
        }

        /// <summary>
        /// Creates the app as the platform does, shows its main page and sends start.
        /// </summary>
        protected static App Start()
        {
            var app = new App();
            Application.Current = app;
            Show(app.MainPage);
            app.SendStart();
            PhonePlatform.Settle();
            return app;
        }

        /// <summary>
        /// What a renderer does for a page that comes into view: enables its elements, lays it out
        /// on the screen and sends appearing.
        /// </summary>
        protected static void Show(Page page)
        {
            foreach (var element in new[] { page }.Concat(Find<VisualElement>(page)))
            {
                element.IsPlatformEnabled = true;
            }

            page.Layout(new Rectangle(0, 0, PhonePlatform.ScreenWidth, PhonePlatform.ScreenHeight));
            page.SendAppearing();
            PhonePlatform.Settle();
        }

        protected static SongListPage SongPage(App app)
        {
            return (SongListPage)((NavigationPage)((MainMasterDetailPage)app.MainPage).Detail).CurrentPage;
        }

        protected static IEnumerable<T> Find<T>(Element root)
        {
            return ((IElementController)root).Descendants().OfType<T>();
        }

        /// <summary>
        /// The list's rows, realised from its templates as a renderer does.
        /// </summary>
        protected static List<ViewCell> Rows(ListView list)
        {
            var rows = list.IsGroupingEnabled
                ? ((IEnumerable)list.TemplatedItems).Cast<IEnumerable<Cell>>().SelectMany(x => x)
                : list.TemplatedItems;
            return rows.Cast<ViewCell>().ToList();
        }

        protected static void Tap(Element button)
        {
            ((IButtonController)button).SendClicked();
            PhonePlatform.Settle();
        }
    }
}
