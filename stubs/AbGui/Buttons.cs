// Stand-in for AbGui's window chrome: caption buttons, command link and the shadowed window.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace AbGui
{
    /// <summary>A caption glyph; it leaves MouseDown to the window's handlers.</summary>
    public abstract class CaptionButton : ContentControl
    {
        protected CaptionButton(string glyph)
        {
            Content = glyph;
            Background = Brushes.Transparent;
            Padding = new Thickness(8, 0, 8, 0);
            Cursor = Cursors.Hand;
        }
    }

    public class CloseButton : CaptionButton { public CloseButton() : base("\u2715") { } }

    public class MinimizeButton : CaptionButton { public MinimizeButton() : base("\u2013") { } }

    public class MinMaxButton : CaptionButton
    {
        public enum ModusTyps { Maximize, Minimize, Restore }

        private ModusTyps _modus;

        public MinMaxButton() : base("\u25A1") { }

        /// <summary>Which action the button offers; the glyph follows it.</summary>
        public ModusTyps Modus
        {
            get { return _modus; }
            set { _modus = value; Content = value == ModusTyps.Maximize ? "\u25A1" : "\u2750"; }
        }
    }

    /// <summary>A link with a title line and an info line.</summary>
    public class CommandLink : ContentControl
    {
        private readonly TextBlock _title = new TextBlock { FontWeight = FontWeights.Bold };
        private readonly TextBlock _info = new TextBlock { TextWrapping = TextWrapping.Wrap };

        public CommandLink()
        {
            Content = new StackPanel { Margin = new Thickness(6), Children = { _title, _info } };
            Background = Brushes.Transparent;
            Cursor = Cursors.Hand;
        }

        public string Title { get { return _title.Text; } set { _title.Text = value; } }
        public string Info { get { return _info.Text; } set { _info.Text = value; } }
    }

    /// <summary>A borderless window that is resized at its edges and moved by a chosen element.</summary>
    public class ShadowedWindow : Window
    {
        private UIElement _moveElement;

        public void InitiResizer() => ResizeMode = ResizeMode.CanResizeWithGrip;

        public UIElement WindowMoveElement
        {
            get { return _moveElement; }
            set
            {
                if (_moveElement != null) _moveElement.MouseLeftButtonDown -= MoveElement_MouseLeftButtonDown;
                _moveElement = value;
                if (_moveElement != null) _moveElement.MouseLeftButtonDown += MoveElement_MouseLeftButtonDown;
            }
        }

        private void MoveElement_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) => DragMove();
    }
}
