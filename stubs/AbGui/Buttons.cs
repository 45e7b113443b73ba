// Stand-in for AbGui's window chrome controls.
using System.Windows;
using System.Windows.Controls;

namespace AbGui
{
    public class CloseButton : Button { }
    public class MinimizeButton : Button { }
    public class MinMaxButton : Button { }
    public class CommandLink : Button { }
    public class ShadowedWindow : Window { }
}
