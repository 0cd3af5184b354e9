/*
 * A one-way binding converter that chooses between the two texts of its parameter by the bound
 * value; ConvertBack throws.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace VideokeSB.Utils
{
    /// <summary>
    /// The parameter holds both texts, "TrueText:FalseText".
    /// </summary>
    public class BoolToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var texts = ((string)parameter).Split(':');
            // Any value but a boxed true, null included, picks the second text: with "On:Off",
            // null shows "Off".
            return value is true ? texts[0] : texts[1];
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
