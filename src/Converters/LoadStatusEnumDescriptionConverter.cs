/*
 * Turns an enum value into its Description text for WPF bindings and falls back to the member name
 * when there is none. Non-enum input gives an empty string, and converting back is not supported.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Windows.Data;

namespace AdminManagerDB.Converters
{
    public class LoadStatusEnumDescriptionConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is not Enum enumValue) return string.Empty;
            // For example, LoadStatus.DoNotLoad is shown as "Do not load".
            return enumValue.GetType().GetField(enumValue.ToString())?.GetCustomAttribute<DescriptionAttribute>()?.Description ?? enumValue.ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
