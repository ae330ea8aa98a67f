/*
 * Inverts a Visibility for a binding: Visible becomes Collapsed, and every other value becomes
 * Visible.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace BellaLin.Views.Converters
{
    public class ReverseVisibleCollapsedConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only Visible is tested, so null, Hidden and Collapsed all map to Visible.
            return value != null && ((Visibility)value) == Visibility.Visible ? Visibility.Collapsed : Visibility.Visible;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
