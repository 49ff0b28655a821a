using System;
using System.Globalization;
using System.Windows.Data;

namespace Summonizer.Converter
{
    /// <summary>
    /// Multiplies the bound value by ConverterParameter, for example 400 and "0.5" give 200.0. The
    /// parameter string is parsed with the invariant culture, as markup writes it.
    /// </summary>
    public class PercentageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return System.Convert.ToDouble(value) * System.Convert.ToDouble(parameter, CultureInfo.InvariantCulture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
