/*
 * A carousel page whose start handler saves the never-show switch to settings and then closes
 * itself as a modal.
 */
using System;
using VideokeSB.Utils;
using Xamarin.Forms;

namespace VideokeSB.Pages
{
	public partial class GettingStartedCarouselPage : CarouselPage
	{
		public GettingStartedCarouselPage ()
		{
			InitializeComponent ();
		}

		public void Start_Clicked (object sender, EventArgs e)
		{
			Settings.NeverShowTutorial = NeverShowSwitch.IsToggled;
			// Not awaited, so the handler returns before the close finishes.
			Navigation.PopModalAsync ();
		}
	}
}
