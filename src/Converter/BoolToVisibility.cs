/*
 * Turns a bool or null binding value into Visible or Hidden, inverting it when ConverterParameter
 * is a boxed true. Null stays null when inverted, so like false it gives Hidden. A string
 * parameter such as "True" does not invert.
 */
using System;
using System.Collections.Generic;
using System.Windows.Data;
using System.Globalization;
using System.Windows;

namespace Summonizer.Converter
{
    public class BoolToVisibility : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            bool? bvalue = (bool?)value;

            if ((parameter is bool) && ((bool)parameter) == true)
                bvalue = !bvalue;

            return bvalue.GetValueOrDefault() ? Visibility.Visible : Visibility.Hidden;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
