using System;
using System.Globalization;
using System.Windows.Data;

namespace BellaLin.Views.Converters
{
    /// <summary>
    /// True when the bound value (an enum or a bool) has the name given as the parameter; a checked
    /// radio button writes that value back.
    /// </summary>
    public class ValueToBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value?.ToString() == parameter as string;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is bool isChecked) || !isChecked)
            {
                return Binding.DoNothing;
            }
            return targetType.IsEnum ? Enum.Parse(targetType, (string)parameter) : (object)bool.Parse((string)parameter);
        }
    }
}
