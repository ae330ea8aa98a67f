/*
 * Multi-binding converter that gives false as soon as any bound value is an empty string, and true
 * otherwise.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace BellaLin.Views.Converters
{
    public class IsAllNotNullOrEmptyConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            foreach (var value in values)
            {
                // A null or non-string value gives a null checkValue, which is not equal to
                // string.Empty, so it never makes the result false; for example {"a", null} gives
                // true.
                string checkValue = value as string;
                if (checkValue == string.Empty)
                {
                    return false;
                };
            }

            return true;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
