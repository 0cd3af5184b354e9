/*
 * Shows a popup of pages that the user swipes between horizontally and then dismisses.
 * OnSizeAllocated makes MainStack one container width per child and sizes each child to the
 * container, so page n sits at X equal to minus n times the width. Stack_Panned drags MainStack
 * with the finger and, when the gesture ends, animates it onto a page boundary. Start_Clicked
 * stores the switch choice and closes the open popups.
 */
using System;
using VideokeSB.Utils;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VideokeSB.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GettingStartedPage : Rg.Plugins.Popup.Pages.PopupPage
    {
        /// <summary>
        /// X of MainStack when the pan began; after a snap it is a multiple of the negated width,
        /// so startX / width gives the current page index as 0 or negative.
        /// </summary>
        int startX;
        bool isLeftMost = true;
        long tickStart;
        bool isRightMost;
        public GettingStartedPage()
        {
            InitializeComponent();
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);

            // Proportional bounds: a width of Children.Count means three children make MainStack
            // three container widths wide.
            AbsoluteLayout.SetLayoutBounds(MainStack, new Rectangle(0, 0, MainStack.Children.Count, 1));
            AbsoluteLayout.SetLayoutFlags(MainStack, AbsoluteLayoutFlags.All);

            foreach (var child in MainStack.Children)
            {
                child.WidthRequest = AbsContainer.Width;
                child.HeightRequest = AbsContainer.Height;
            }
        }

        public void Stack_Panned(object sender, PanUpdatedEventArgs e)
        {
            var stackLayout = (sender as View);

            if (stackLayout != null)
            {
                if (e.StatusType == GestureStatus.Started)
                {
                    startX = (int)stackLayout.X;
                    // Start time in 100-nanosecond ticks, used to tell a quick flick from a slow
                    // drag.
                    tickStart = DateTime.Now.Ticks;
                }

                if (e.StatusType != GestureStatus.Completed)
                {
                    stackLayout.LayoutTo(new Rectangle(stackLayout.X + e.TotalX,
                                                     0,
                                                     stackLayout.Width,
                                                     stackLayout.Height), 10);
                }

                if (e.StatusType == GestureStatus.Completed)
                {

                    long currentTick = DateTime.Now.Ticks;

                    int currX = (int)stackLayout.X;
                    int width = (int)AbsContainer.Width;

                    int travelledX = currX - startX;

                    // A drag past a quarter of the width turns the page; with width 400 it must
                    // exceed 100, and the sign sets the direction, negative meaning the next page.
                    int stackedMult = Math.Abs(travelledX) > width / 4 ? 1 : 0;
                    stackedMult *= Math.Sign(travelledX);

                    var currIndex = startX / width;

                    long deltaTick = currentTick - tickStart;

                    bool turnsPage = stackedMult != 0;

                    // 1,000,000 ticks is 100 ms, so a flick this fast turns the page even when
                    // short; a tap with no travel gives sign 0 and stays on the same page.
                    if (stackedMult == 0 && deltaTick < 1000 * 1000)
                    {
                        stackedMult = Math.Sign(travelledX);
                        turnsPage = true;
                    }


                    // With 3 children and currIndex -1, a left swipe targets -2, which is valid,
                    // while a right swipe on page 0 targets 1 and snaps back.
                    var targetInRange = Math.Abs(currIndex + stackedMult) < MainStack.Children.Count &&
                                        -(currIndex + stackedMult) >= 0;

                    if (turnsPage && targetInRange)
                    {
                        stackLayout.LayoutTo(new Rectangle((currIndex + stackedMult) * width,
                                                            0, stackLayout.Width, stackLayout.Height), 200);
                    }
                    else
                    {
                        stackLayout.LayoutTo(new Rectangle(currIndex * width, 0,
                                                            stackLayout.Width, stackLayout.Height), 200);
                    }
                }
            }
        }

        public void Start_Clicked(object sender, EventArgs e)
        {
            // Saves the switch state before popping the popups, this page included.
            Settings.NeverShowTutorial = NeverShowSwitch.IsToggled;
            PopupNavigation.Instance.PopAllAsync();
        }
    }
}
