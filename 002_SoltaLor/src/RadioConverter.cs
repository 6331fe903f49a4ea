/*
 * Converts between a bound value and a radio button's checked state. A button is checked when the
 * value's text equals the string ConverterParameter, and checking it writes that parameter back to
 * the source.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Globalization;

namespace RenvaZo
{
    /* 局部转换器
     * NOTE: 
     * 1、register new-namespace of new-class
     * 2、Assign convert-object to Resources xxxx Key="xx"
     * 3、Bind Property with Converter-Key
     */
    public class RadioConverter : IValueConverter
    {
        //Model转View(绑定和显示)
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Value 3 with parameter "3" gives true, but a non-string parameter never matches.
            return (value == null) ? false : value.ToString().Equals(parameter);
        }

        //View转Model(发送)
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Unchecking returns Binding.DoNothing, so the source keeps the value written by the
            // newly checked button.
            return (value != null && value.Equals(true)) ? parameter : Binding.DoNothing;
        }
    }

    /* 转换器*/
    public class RadioCheckConverter : IValueConverter
    {
        //Model转View(绑定和显示)
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (value == null) ? false : value.ToString().Equals(parameter);
        }

        //View转Model(发送)
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Unlike RadioConverter, unchecking here writes 0 to the source.
            return (value != null && value.Equals(true)) ? parameter : 0;
        }
    }
}
