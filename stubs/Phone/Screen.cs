// Stand-in for the phone's screen and touch input, what the Android renderers do: lays the pages
// in view out on the fixed screen, sends appearing and disappearing as pages come into view and
// leave it, shows alerts and action sheets, and prints what a person sees as text, with a number
// on each element a person can act on.
using System;
using System.Collections.Generic;
using System.Linq;
using VideokeSB.CustomControls;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace VideokeSB.Phone
{
    public class Screen
    {
        private const double BarHeight = 56;

        private static readonly Rectangle Bounds = new Rectangle(0, 0, PhonePlatform.ScreenWidth, PhonePlatform.ScreenHeight);

        private readonly Application _app;
        private readonly List<object> _dialogs = new List<object>();
        private readonly List<Target> _targets = new List<Target>();
        private readonly List<string> _lines = new List<string>();
        private List<Page> _shown = new List<Page>();
        private List<string> _row;
        private bool _touchable;

        public Screen(Application app)
        {
            _app = app;
            // Alerts and action sheets are only collected and printed over the page until
            // answered, where Android shows native dialogs.
            MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (page, args) => _dialogs.Add(args));
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName, (page, args) => _dialogs.Add(args));
        }

        public class Target
        {
            public Action Tap;
            public Action<string> Type;
            public Action<double> Swipe;
        }

        private Page Top => _app.MainPage.Navigation.ModalStack.LastOrDefault() ?? _app.MainPage;

        public Target this[int number] => number > 0 && number <= _targets.Count ? _targets[number - 1] : null;

        /// <summary>
        /// Lets the app run until it rests, laying out and showing the pages as they change.
        /// </summary>
        public void Settle()
        {
            do
            {
                PhonePlatform.Settle();
            }
            while (Update());
        }

        /// <summary>
        /// The back button: closes the top dialog or the side menu, else goes back in the top page,
        /// else closes the top modal page; returns false when nothing was left to go back to.
        /// </summary>
        public bool Back()
        {
            if (_dialogs.Count > 0)
            {
                Answer(_dialogs.Last(), null);
                return true;
            }

            if (Top is FlyoutPage flyout && flyout.IsPresented)
            {
                flyout.IsPresented = false;
                return true;
            }

            if (Top.SendBackButtonPressed())
            {
                return true;
            }

            if (Top == _app.MainPage)
            {
                return false;
            }

            _app.MainPage.Navigation.PopModalAsync();
            return true;
        }

        /// <summary>
        /// The pages in view, from the top one down to the page that shows its content.
        /// </summary>
        private static IEnumerable<Page> InView(Page page)
        {
            yield return page;
            var pages = page is FlyoutPage flyout
                ? (flyout.IsPresented ? new[] { flyout.Flyout, flyout.Detail } : new[] { flyout.Detail })
                : page is IPageContainer<Page> container ? new[] { container.CurrentPage } : new Page[0];
            foreach (var inner in pages.SelectMany(InView))
            {
                yield return inner;
            }
        }

        private bool Update()
        {
            Enable(_app.MainPage);
            Enable(Top);
            var shown = InView(Top).ToList();
            Lay(Top, Bounds);
            var gone = _shown.Except(shown).ToList();
            var come = shown.Except(_shown).ToList();
            _shown = shown;
            gone.ForEach(x => x.SendDisappearing());
            come.ForEach(x => x.SendAppearing());
            return gone.Count + come.Count > 0;
        }

        /// <summary>
        /// A renderer for each element: from now on Forms lays it out and sends what it shows.
        /// </summary>
        private static void Enable(Element element)
        {
            if (element is VisualElement visual)
            {
                visual.IsPlatformEnabled = true;
            }

            if (element is Page page && NavigationPage.GetTitleView(page) is View titleView)
            {
                Enable(titleView);
            }

            foreach (var child in element.LogicalChildren)
            {
                Enable(child);
            }
        }

        private static void Lay(Page page, Rectangle area)
        {
            switch (page)
            {
                case FlyoutPage flyout:
                    Lay(flyout.Flyout, area);
                    Lay(flyout.Detail, area);
                    break;
                case NavigationPage navigation:
                    NavigationPage.GetTitleView(navigation.CurrentPage)?.Layout(new Rectangle(area.X, area.Y, area.Width, BarHeight));
                    // The bar is a fixed 56 high, where Android's toolbar takes its height from
                    // the theme.
                    Lay(navigation.CurrentPage, new Rectangle(area.X, area.Y + BarHeight, area.Width, area.Height - BarHeight));
                    break;
                case IPageContainer<Page> container:
                    Lay(container.CurrentPage, area);
                    break;
                default:
                    page.Layout(area);
                    break;
            }
        }

        public string Print()
        {
            _targets.Clear();
            _lines.Clear();
            _touchable = _dialogs.Count == 0;
            PrintPage(Top);
            _touchable = true;
            if (_dialogs.Count > 0)
            {
                PrintDialog(_dialogs.Last());
            }

            return string.Join(Environment.NewLine, _lines);
        }

        private void PrintPage(Page page)
        {
            switch (page)
            {
                case FlyoutPage flyout when flyout.IsPresented:
                    PrintPage(flyout.Flyout);
                    break;
                case FlyoutPage flyout:
                    _lines.Add("≡ (menu)");
                    PrintPage(flyout.Detail);
                    break;
                case NavigationPage navigation:
                    if (navigation.StackDepth > 1)
                    {
                        _lines.Add("← (back)");
                    }

                    var titleView = NavigationPage.GetTitleView(navigation.CurrentPage);
                    if (titleView != null)
                    {
                        PrintElement(titleView, Point.Zero);
                    }
                    else
                    {
                        _lines.Add(navigation.CurrentPage.Title);
                    }

                    _lines.Add(new string('-', 40));
                    PrintPage(navigation.CurrentPage);
                    break;
                case IPageContainer<Page> container:
                    PrintPage(container.CurrentPage);
                    break;
                default:
                    foreach (var child in page.LogicalChildren)
                    {
                        PrintElement(child, page.Bounds.Location);
                    }

                    break;
            }
        }

        private void PrintElement(Element element, Point origin)
        {
            if (!(element is View view) || !view.IsVisible)
            {
                return;
            }

            var area = new Rectangle(origin.X + view.X + view.TranslationX, origin.Y + view.Y + view.TranslationY, view.Width, view.Height);
            if (element is Layout && !area.IntersectsWith(Bounds) || !(element is Layout) && !Bounds.Contains(area.Center))
            {
                return;
            }

            switch (view)
            {
                case Label label:
                    Add(Show(label.Text ?? label.FormattedText?.ToString()));
                    break;
                case Button button:
                    // A tap sends only Clicked, without the Pressed and Released a finger gives on
                    // Android.
                    Add(Number(new Target { Tap = ((IButtonController)button).SendClicked }) + "Button " + Show(button.Text ?? Glyph(button.ImageSource)));
                    break;
                case ImageButton imageButton:
                    Add(Number(new Target { Tap = ((IButtonController)imageButton).SendClicked }) + "ImageButton " + Glyph(imageButton.Source));
                    break;
                case Image image:
                    Add("Image " + (image.Source is FileImageSource file ? file.File : Glyph(image.Source)));
                    break;
                case SearchBar searchBar:
                    // Typing sets the whole text in one change, so TextChanged fires once where a
                    // keyboard changes it a letter at a time, and SearchButtonPressed is never
                    // sent.
                    Add(Number(new Target { Type = text => searchBar.Text = text }) + $"SearchBar \"{searchBar.Text}\" ({searchBar.Placeholder})");
                    break;
                case Switch toggle:
                    Add(Number(new Target { Tap = () => toggle.IsToggled = !toggle.IsToggled }) + "Switch " + (toggle.IsToggled ? "on" : "off"));
                    break;
                case ListView listView:
                    PrintList(listView, area);
                    break;
                case GoogleBannerAd banner:
                    Add($"(ad banner {banner.AdUnitId})");
                    break;
                default:
                    if (view.GestureRecognizers.OfType<PanGestureRecognizer>().FirstOrDefault() is PanGestureRecognizer pan)
                    {
                        Add(Number(new Target { Swipe = dx => Swipe(view, pan, dx) }) + "(swipe area)");
                    }

                    foreach (var child in view.LogicalChildren)
                    {
                        PrintElement(child, area.Location);
                    }

                    break;
            }
        }

        private void PrintList(ListView listView, Rectangle area)
        {
            double y = area.Y;
            if (listView.HeaderElement is View header)
            {
                PrintRow(header, null, null, ref y, area);
            }

            var items = listView.TemplatedItems;
            if (!listView.IsGroupingEnabled)
            {
                for (int i = 0; i < items.Count; i++)
                {
                    var cell = items[i];
                    PrintRow(cell, cell.ContextActions, () => listView.NotifyRowTapped(i, cell), ref y, area);
                }

                return;
            }

            for (int g = 0; g < items.Count; g++)
            {
                var group = (TemplatedItemsList<ItemsView<Cell>, Cell>)((ITemplatedItemsList<Cell>)items).GetGroup(g);
                PrintRow(group.HeaderContent, null, null, ref y, area);
                for (int i = 0; i < group.Count; i++)
                {
                    var cell = group[i];
                    int groupIndex = g, index = i;
                    PrintRow(cell, cell.ContextActions, () => listView.NotifyRowTapped(groupIndex, index, cell), ref y, area);
                }
            }
        }

        /// <summary>
        /// One row of a list on one line: its content, then its context actions.
        /// </summary>
        private void PrintRow(object row, IList<MenuItem> actions, Action tap, ref double y, Rectangle list)
        {
            var view = row as View ?? (row as ViewCell)?.View;
            if (view == null)
            {
                return;
            }

            Enable(view);
            // Every row is sized by measuring it; RowHeight and HasUnevenRows, which Android's
            // list reads, are not looked at.
            double height = view.Measure(list.Width, double.PositiveInfinity, MeasureFlags.IncludeMargins).Request.Height;
            view.Layout(new Rectangle(0, 0, list.Width, height));
            var origin = new Point(list.X, y);
            y += height;
            var centre = new Point(origin.X + list.Width / 2, origin.Y + height / 2);
            if (!list.Contains(centre) || !Bounds.Contains(centre))
            {
                return;
            }

            string number = tap != null ? Number(new Target { Tap = tap }) + "row: " : "-- ";
            _row = new List<string>();
            PrintElement(view, origin);
            foreach (var action in actions ?? new MenuItem[0])
            {
                // Context actions can be tapped at once as "hold" entries, where Android shows
                // them only after a long press on the row.
                _row.Add("hold " + Number(new Target { Tap = ((IMenuItemController)action).Activate }) + action.Text);
            }

            var line = number + string.Join(" | ", _row);
            _row = null;
            _lines.Add(line);
        }

        private void PrintDialog(object dialog)
        {
            _lines.Add(new string('=', 40));
            if (dialog is AlertArguments alert)
            {
                _lines.Add(alert.Title);
                _lines.Add(alert.Message);
                var buttons = new[] { alert.Accept, alert.Cancel }.Where(x => x != null);
                _lines.Add(string.Join("   ", buttons.Select(x => Number(new Target { Tap = () => Answer(alert, x) }) + x)));
            }
            else if (dialog is ActionSheetArguments sheet)
            {
                _lines.Add(sheet.Title);
                var buttons = sheet.Buttons.Concat(new[] { sheet.Destruction, sheet.Cancel }).Where(x => x != null);
                _lines.AddRange(buttons.Select(x => Number(new Target { Tap = () => Answer(sheet, x) }) + x));
            }

            _lines.Add(new string('=', 40));
        }

        /// <summary>
        /// Closes the dialog with the button of that text; null is the back button.
        /// </summary>
        private void Answer(object dialog, string button)
        {
            _dialogs.Remove(dialog);
            if (dialog is AlertArguments alert)
            {
                alert.SetResult(button != null && button == alert.Accept);
            }
            else if (dialog is ActionSheetArguments sheet)
            {
                sheet.SetResult(button ?? sheet.Cancel);
            }
        }

        /// <summary>
        /// One quick pan: started, moved by dx, completed, within 100 ms.
        /// </summary>
        private static void Swipe(View view, PanGestureRecognizer pan, double dx)
        {
            var controller = (IPanGestureController)pan;
            // Exactly three events with touch id 1 and no vertical move, where a finger on Android
            // sends a stream of moves as it travels.
            controller.SendPanStarted(view, 1);
            PhonePlatform.Run(TimeSpan.FromMilliseconds(20));
            controller.SendPan(view, dx, 0, 1);
            PhonePlatform.Run(TimeSpan.FromMilliseconds(30));
            controller.SendPanCompleted(view, 1);
        }

        private void Add(string text)
        {
            if (_row != null)
            {
                _row.Add(text);
            }
            else
            {
                _lines.Add(text);
            }
        }

        private string Number(Target target)
        {
            if (!_touchable)
            {
                return "";
            }

            _targets.Add(target);
            return $"[{_targets.Count}] ";
        }

        private static string Glyph(ImageSource source)
        {
            return source is FontImageSource font ? (Show(font.Glyph) + " " + Hex(font.Color)).Trim() : "";
        }

        /// <summary>
        /// Icon-font glyphs (the private use area) show as their code points.
        /// </summary>
        private static string Show(string text)
        {
            return string.Concat((text ?? "").Select(c => c >= '\uE000' && c <= '\uF8FF' ? $"U+{(int)c:X4}" : c.ToString()));
        }

        private static string Hex(Color color)
        {
            return color.IsDefault ? "" : $"#{(int)Math.Round(color.R * 255):X2}{(int)Math.Round(color.G * 255):X2}{(int)Math.Round(color.B * 255):X2}";
        }

        /// <summary>
        /// What the platform's native controls ask for: text by its length and font size, the rest
        /// by a fixed size.
        /// </summary>
        public static SizeRequest Measure(VisualElement view, double widthConstraint)
        {
            switch (view)
            {
                case Label label:
                    return Text(label.Text ?? label.FormattedText?.ToString(), label.FontSize, widthConstraint);
                case Button button:
                    return Text(button.Text ?? "XX", button.FontSize, widthConstraint, 16);
                case ImageButton imageButton:
                    // Sized as two characters at the glyph size (24 when not a font image) plus 8:
                    // at 24 that is 32 wide and 39.2 high.
                    return Text("XX", (imageButton.Source as FontImageSource)?.Size ?? 24, widthConstraint, 8);
                case Switch _:
                    return new SizeRequest(new Size(50, 30));
                // An image asks for 100 by 100 whatever its picture, where Android measures the
                // real bitmap.
                case Image _:
                    return new SizeRequest(new Size(100, 100));
                default:
                    // Any other native view, an Entry say, asks for 44 high and the full width up
                    // to the screen's, whatever it holds.
                    return new SizeRequest(new Size(Math.Min(widthConstraint, PhonePlatform.ScreenWidth), 44));
            }
        }

        private static SizeRequest Text(string text, double fontSize, double widthConstraint, double padding = 0)
        {
            double width = (text ?? "").Length * fontSize * 0.5 + padding;
            // Width is guessed at half the font size per character and wrapped by that alone: 60
            // characters at size 14 are 420 wide, so at 360 they take Ceiling(420/360) = 2 lines,
            // 2 × 14 × 1.3 = 36.4 high and 360 wide, where Android measures real glyphs and breaks
            // at words.
            int lines = width > widthConstraint ? (int)Math.Ceiling(width / widthConstraint) : 1;
            return new SizeRequest(new Size(Math.Min(width, widthConstraint), lines * fontSize * 1.3 + padding));
        }
    }
}
