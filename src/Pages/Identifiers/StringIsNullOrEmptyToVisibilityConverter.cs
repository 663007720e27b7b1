/*
 * Returns true only for a value whose string form is non-empty, so null or "" gives false. The
 * binding is one-way only, since ConvertBack throws.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Arawn.Pages.Identifiers
{
    public class StringIsNullOrEmptyToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => !string.IsNullOrEmpty(value?.ToString());
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
