/*
 * Converts a string to true unless it is exactly the empty string.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace BellaLin.Views.Converters
{
    public class IsNotNullOrEmptyConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null passes the cast and differs from string.Empty, so it gives true; a non-string
            // value makes the cast throw.
            return ((string)value) != string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
