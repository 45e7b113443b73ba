// Stand-in for the Extended WPF Toolkit.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.xceed.com/wpf/xaml/toolkit", "Xceed.Wpf.Toolkit")]

namespace Xceed.Wpf.Toolkit.Core
{
    public class CancelRoutedEventArgs : RoutedEventArgs
    {
        public CancelRoutedEventArgs(RoutedEvent routedEvent) : base(routedEvent) { }
        public bool Cancel { get; set; }
    }

    public delegate void CancelRoutedEventHandler(object sender, CancelRoutedEventArgs e);
}

namespace Xceed.Wpf.Toolkit
{
    using Xceed.Wpf.Toolkit.Core;

    public class WatermarkTextBox : TextBox { }

    public class Wizard : ItemsControl
    {
        public static readonly RoutedEvent NextEvent = EventManager.RegisterRoutedEvent("Next", RoutingStrategy.Bubble, typeof(CancelRoutedEventHandler), typeof(Wizard));
        public static readonly RoutedEvent PreviousEvent = EventManager.RegisterRoutedEvent("Previous", RoutingStrategy.Bubble, typeof(CancelRoutedEventHandler), typeof(Wizard));

        public event CancelRoutedEventHandler Next { add { AddHandler(NextEvent, value); } remove { RemoveHandler(NextEvent, value); } }
        public event CancelRoutedEventHandler Previous { add { AddHandler(PreviousEvent, value); } remove { RemoveHandler(PreviousEvent, value); } }
    }

    public class WizardPage : ContentControl
    {
        public static readonly RoutedEvent LeaveEvent = EventManager.RegisterRoutedEvent("Leave", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(WizardPage));

        public event RoutedEventHandler Leave { add { AddHandler(LeaveEvent, value); } remove { RemoveHandler(LeaveEvent, value); } }
    }
}
