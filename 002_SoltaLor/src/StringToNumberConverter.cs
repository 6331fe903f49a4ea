/*
 * WPF value converter: Convert parses the bound text as a decimal, and ConvertBack returns a
 * string, swapping some partial inputs for a lone separator.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Globalization;
using System.Text.RegularExpressions;

namespace RenvaZo
{
    public class StringToNumberConverter : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            System.Globalization.NumberStyles Style = System.Globalization.NumberStyles.Float;
            // Float style accepts a sign, decimal point and exponent, using the current culture.
            return decimal.Parse(value.ToString(), Style);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            String str = (value.ToString().EndsWith(".") ? "." : value).ToString();
            str = (str.ToString().EndsWith(",") ? "," : str).ToString();

            Regex AllZero = new Regex("^([0-9]{1,}[.,][0-9]*0)$");
            // For example, "1.50" or "3,0" (digits, separator, then digits ending in zero) becomes
            // ".".
            str = AllZero.IsMatch(str) ? "." : str;
            return str;
        }
    }
}
