using System;
using System.Globalization;
using System.Windows.Data;

namespace KeyDepot.Converters
{
    /// <summary>
    /// Runs an IValueConverter inside a MultiBinding: the first value is the value, the second
    /// the converter parameter (see ConverterBindableBinding).
    /// </summary>
    public class MultiValueConverterAdapter : IMultiValueConverter
    {
        public IValueConverter Converter { get; set; }

        private object _lastParameter;

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (Converter == null) return values[0];
            if (values.Length > 1) _lastParameter = values[1];
            return Converter.Convert(values[0], targetType, _lastParameter, culture);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            object back = Converter == null ? value : Converter.ConvertBack(value, targetTypes[0], _lastParameter, culture);
            return new object[] { back, Binding.DoNothing };
        }
    }
}
