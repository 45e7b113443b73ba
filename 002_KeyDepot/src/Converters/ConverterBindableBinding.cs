/*
 * Lets a XAML converter parameter come from a binding by joining the value binding and the
 * parameter binding in a MultiBinding whose converter is a MultiValueConverterAdapter wrapping
 * Converter.
 */
using System;
using System.Windows.Data;
using System.Windows.Markup;


namespace KeyDepot.Converters
{
    public class ConverterBindableBinding : MarkupExtension
    {
        public Binding Binding { get; set; }

        public IValueConverter Converter { get; set; }

        public Binding ConverterParameterBinding { get; set; }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            var multiBinding = new MultiBinding();
            // The value binding is added before the parameter binding, so they reach the adapter
            // in that order.
            multiBinding.Bindings.Add(Binding);
            multiBinding.Bindings.Add(ConverterParameterBinding);

            var converterAdapter = new MultiValueConverterAdapter
            {
                Converter = Converter
            };
            multiBinding.Converter = converterAdapter;

            return multiBinding.ProvideValue(serviceProvider);
        }
    }
}
