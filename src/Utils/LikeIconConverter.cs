using System;
using System.Globalization;
using Xamarin.Forms;

namespace VideokeSB.Utils
{
    /// <summary>
    /// FavoritesOnly to a FontAwesome glyph: the like icon while only favorites are shown, a list
    /// icon while all songs are.
    /// </summary>
    public class LikeIconConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is true ? "\uF164" : "\uF022";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
