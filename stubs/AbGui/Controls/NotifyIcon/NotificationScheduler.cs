// Stand-in for AbGui's tray icon: a Windows Forms tray icon with a WPF tray popup, context menu and queued balloons.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Interop;
using System.Windows.Threading;
using AbGui.NotifyIcon;

namespace AbGui.Controls.NotifyIcon
{
    public class NotificationScheduler : FrameworkElement, IDisposable
    {
        public static readonly RoutedEvent TrayMouseDoubleClickEvent = EventManager.RegisterRoutedEvent("TrayMouseDoubleClick", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(NotificationScheduler));

        public event RoutedEventHandler TrayMouseDoubleClick { add { AddHandler(TrayMouseDoubleClickEvent, value); } remove { RemoveHandler(TrayMouseDoubleClickEvent, value); } }

        private readonly System.Windows.Forms.NotifyIcon _icon;
        private readonly Popup _trayPopup = new Popup { Placement = PlacementMode.Mouse, StaysOpen = false };
        private DispatcherTimer _balloonTimer;
        private bool _pause;

        public static NotificationScheduler Instance { get; private set; }

        /// <summary>Balloons waiting to be shown.</summary>
        public Queue<UIElement> Queue { get; } = new Queue<UIElement>();

        /// <summary>The popup of the balloon being shown (null before the first one).</summary>
        public Popup CustomBalloon { get; private set; }

        /// <summary>Shown on a left click on the tray icon.</summary>
        public UIElement TrayPopup { get { return (UIElement)_trayPopup.Child; } set { _trayPopup.Child = value; } }

        public NotificationScheduler()
        {
            Instance = this;
            _icon = new System.Windows.Forms.NotifyIcon { Icon = SystemIcons.Application, Text = AbSettings.G.S.ApplicationTitle ?? AbSettings.G.S.AppName ?? "" };
            _icon.DoubleClick += (s, e) => RaiseEvent(new RoutedEventArgs(TrayMouseDoubleClickEvent, this));
            _icon.MouseUp += (s, e) =>
            {
                if (e.Button == System.Windows.Forms.MouseButtons.Left && TrayPopup != null) OpenTrayPopup();
                else if (e.Button == System.Windows.Forms.MouseButtons.Right && ContextMenu != null) ContextMenu.IsOpen = true;
            };
            _icon.Visible = Visibility == Visibility.Visible;
        }

        [DllImport("user32.dll")]
        private static extern bool SetForegroundWindow(IntPtr hWnd);

        /// <summary>Opens the tray popup and brings its window to the foreground, so typing goes to it.</summary>
        private void OpenTrayPopup()
        {
            _trayPopup.IsOpen = true;
            if (PresentationSource.FromVisual(TrayPopup) is HwndSource source) SetForegroundWindow(source.Handle);
        }

        /// <summary>While true, balloons wait in the Queue; setting false shows the next one.</summary>
        public bool PauseNotifications
        {
            get { return _pause; }
            set { _pause = value; if (!value) ShowNext(); }
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (e.Property == VisibilityProperty && _icon != null) _icon.Visible = Visibility == Visibility.Visible;
        }

        public void Balloon(UIElement balloon) => Balloon(balloon, 0, PopupAnimation.Slide, false);

        /// <summary>
        /// Shows balloon at the lower right of the work area for timeout ms (0: until closed).
        /// A balloon whose BalloonModel the user chose to ignore is dropped. With replaceCurrent an
        /// open balloon is closed first; otherwise the new one waits in the Queue.
        /// </summary>
        public void Balloon(UIElement balloon, int timeout, PopupAnimation animation, bool replaceCurrent)
        {
            if ((balloon as FrameworkElement)?.DataContext is BalloonModel model && model.IsIgnored) return;
            if (replaceCurrent) CloseCurrent();
            Queue.Enqueue(balloon);
            _timeouts[balloon] = Tuple.Create(timeout, animation);
            ShowNext();
        }

        private readonly Dictionary<UIElement, Tuple<int, PopupAnimation>> _timeouts = new Dictionary<UIElement, Tuple<int, PopupAnimation>>();

        private void ShowNext()
        {
            if (_pause || Queue.Count == 0 || (CustomBalloon != null && CustomBalloon.IsOpen)) return;
            var balloon = Queue.Dequeue();
            var options = _timeouts[balloon];
            _timeouts.Remove(balloon);
            var area = SystemParameters.WorkArea;
            CustomBalloon = new Popup
            {
                Child = balloon, AllowsTransparency = true, PopupAnimation = options.Item2, StaysOpen = true,
                Placement = PlacementMode.AbsolutePoint, HorizontalOffset = area.Right, VerticalOffset = area.Bottom
            };
            CustomBalloon.IsOpen = true;
            if (options.Item1 > 0)
            {
                _balloonTimer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(options.Item1) };
                _balloonTimer.Tick += (s, e) => CloseBalloon();
                _balloonTimer.Start();
            }
        }

        private void CloseCurrent()
        {
            _balloonTimer?.Stop();
            if (CustomBalloon != null) { CustomBalloon.IsOpen = false; CustomBalloon.Child = null; }
        }

        /// <summary>Closes the balloon being shown and shows the next waiting one.</summary>
        public void CloseBalloon()
        {
            CloseCurrent();
            ShowNext();
        }

        public void Dispose()
        {
            CloseCurrent();
            _trayPopup.IsOpen = false;
            _icon.Visible = false;
            _icon.Dispose();
        }
    }
}
