// Stand-in for the Extended WPF Toolkit: WatermarkTextBox, Wizard and WizardPage.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.xceed.com/wpf/xaml/toolkit", "Xceed.Wpf.Toolkit")]

namespace Xceed.Wpf.Toolkit.Core
{
    public class CancelRoutedEventArgs : RoutedEventArgs
    {
        /// <summary>
        /// The toolkit's CancelRoutedEventArgs has a Cancel property; this stub's has none, so a
        /// Next or Previous handler here cannot stop the move.
        /// </summary>
        public CancelRoutedEventArgs(RoutedEvent routedEvent) : base(routedEvent) { }
    }

    public delegate void CancelRoutedEventHandler(object sender, CancelRoutedEventArgs e);
}

namespace Xceed.Wpf.Toolkit
{
    using Xceed.Wpf.Toolkit.Core;

    /// <summary>
    /// Empty in this stub; the toolkit's WatermarkTextBox adds a Watermark property.
    /// </summary>
    public class WatermarkTextBox : TextBox { }

    /// <summary>Shows one WizardPage at a time with Back and Next buttons.</summary>
    public class Wizard : ItemsControl
    {
        public static readonly RoutedEvent NextEvent = EventManager.RegisterRoutedEvent("Next", RoutingStrategy.Bubble, typeof(CancelRoutedEventHandler), typeof(Wizard));
        public static readonly RoutedEvent PreviousEvent = EventManager.RegisterRoutedEvent("Previous", RoutingStrategy.Bubble, typeof(CancelRoutedEventHandler), typeof(Wizard));
        public static readonly DependencyProperty CurrentPageProperty = DependencyProperty.Register("CurrentPage", typeof(WizardPage), typeof(Wizard));

        public event CancelRoutedEventHandler Next { add { AddHandler(NextEvent, value); } remove { RemoveHandler(NextEvent, value); } }
        public event CancelRoutedEventHandler Previous { add { AddHandler(PreviousEvent, value); } remove { RemoveHandler(PreviousEvent, value); } }

        public Wizard()
        {
            var back = new FrameworkElementFactory(typeof(Button));
            back.SetValue(ContentControl.ContentProperty, "< Back");
            back.AddHandler(ButtonBase.ClickEvent, new RoutedEventHandler((s, e) => Move(-1)));
            var next = new FrameworkElementFactory(typeof(Button));
            next.SetValue(ContentControl.ContentProperty, "Next >");
            next.SetValue(MarginProperty, new Thickness(6, 0, 0, 0));
            next.AddHandler(ButtonBase.ClickEvent, new RoutedEventHandler((s, e) => Move(1)));
            var buttons = new FrameworkElementFactory(typeof(StackPanel));
            buttons.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal);
            buttons.SetValue(HorizontalAlignmentProperty, HorizontalAlignment.Right);
            buttons.SetValue(DockPanel.DockProperty, Dock.Bottom);
            buttons.AppendChild(back);
            buttons.AppendChild(next);
            var page = new FrameworkElementFactory(typeof(ContentPresenter));
            page.SetValue(ContentPresenter.ContentProperty, new TemplateBindingExtension(CurrentPageProperty));
            var root = new FrameworkElementFactory(typeof(DockPanel));
            root.AppendChild(buttons);
            root.AppendChild(page);
            Template = new ControlTemplate(typeof(Wizard)) { VisualTree = root };
        }

        public WizardPage CurrentPage
        {
            get { return (WizardPage)GetValue(CurrentPageProperty); }
            set { SetValue(CurrentPageProperty, value); }
        }

        protected override void OnItemsChanged(System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            base.OnItemsChanged(e);
            if (CurrentPage == null && Items.Count > 0) CurrentPage = Items[0] as WizardPage;
        }

        /// <summary>
        /// Raises Next/Previous; unless it is Next and the page refuses it, the wizard
        /// moves one page and then raises Leave on the page left, whose handler may set CurrentPage back.
        /// </summary>
        private void Move(int step)
        {
            var args = new CancelRoutedEventArgs(step > 0 ? NextEvent : PreviousEvent);
            RaiseEvent(args);
            var left = CurrentPage;
            int index = Items.IndexOf(left) + step;
            if ((step > 0 && left != null && !left.CanSelectNextPage) || index < 0 || index >= Items.Count) return;
            CurrentPage = Items[index] as WizardPage;
            left?.RaiseEvent(new RoutedEventArgs(WizardPage.LeaveEvent, left));
        }
    }

    public class WizardPage : ContentControl
    {
        public static readonly RoutedEvent LeaveEvent = EventManager.RegisterRoutedEvent("Leave", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(WizardPage));

        public event RoutedEventHandler Leave { add { AddHandler(LeaveEvent, value); } remove { RemoveHandler(LeaveEvent, value); } }

        /// <summary>Whether Next may leave this page.</summary>
        public bool CanSelectNextPage { get; set; } = true;
    }
}
