/*
 * Turns a row's odd flag into one of two background colours so that list rows alternate, and works
 * one way only, from the flag to the colour.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace VideokeSB.Utils
{
    /// <summary>
    /// IsOdd to a row's background: ColorMainGray and ColorMainGrayDark by turns.
    /// </summary>
    public class ListViewAlternateColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only a boxed true picks the first colour; false, null or any value that is not a
            // bool gets the second.
            return value is true ? Color.FromHex("#333333") : Color.FromHex("#1B1B1B");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
