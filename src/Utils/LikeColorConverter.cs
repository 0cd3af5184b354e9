using System;
using System.Globalization;
using Xamarin.Forms;

namespace VideokeSB.Utils
{
    /// <summary>
    /// IsFav to the like icon's colour: ColorPrimary for a favorite, the faint ColorMainGrayLight
    /// otherwise.
    /// </summary>
    public class LikeColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is true ? Color.FromHex("#FFAC73") : Color.FromHex("#616161");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
