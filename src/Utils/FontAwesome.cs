using Xamarin.Forms;

namespace VideokeSB.Utils
{
    public static class FontAwesome
    {
        /// <summary>
        /// The same family as App.xaml's FontAwesomeStyle names for each platform.
        /// </summary>
        public static string FontFamilyName => Device.RuntimePlatform == Device.iOS ? "FontAwesomeRegular" : "fonts/FontAwesomeRegular.otf#FontAwesomeRegular";
    }
}
