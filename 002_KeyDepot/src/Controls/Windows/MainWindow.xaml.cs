/*
 * Runs the main safe window. At construction it restores the saved position and size; once loaded
 * it builds the MainModel and shows the overview form. Search and category clicks are routed to
 * the list view models. The title bar supports dragging, double-click maximize/restore, and a
 * manual maximize that fills the working area of the screen under the cursor. Closing either saves
 * the safe (and optionally syncs) and lets the window close, or, when MinimizeWindowOnClose is on,
 * minimizes and hides the window instead. Hiding can start a DispatcherTimer that later saves the
 * safe, disposes the tray icon and restarts the process with "/minimize"; restoring the window
 * stops that timer.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Effects;
using AbCommons.Internet;
using KeyDepot.CustomDialog;
using KeyDepot.Model;
using KeyDepot.Utils;
using KeyDepot.ViewModel;
using AbGui;
using AbGui.FormSwitcher;
using System.Windows.Controls;
using System.Threading.Tasks;
using System.Windows.Threading;
using AbGui.Controls.NotifyIcon;


namespace KeyDepot.Controls.Windows {
  /// <summary>
  /// Interaktionslogik für MainWindow.xaml
  /// </summary>
  public partial class MainWindow : Window {
    /// <summary>
    /// Assigned in the constructor, so it holds the most recently created MainWindow.
    /// </summary>
    public static MainWindow Instance { get; set; }
    /// <summary>
    /// Reads the switcher through Instance rather than this, so it returns the most recent window's
    /// switcher whichever instance is asked.
    /// </summary>
    public FormSwitcher FormSwitcher {
      get { 
        return Instance.m_formSwitcher;
      }
    }
    #region Attribute
    /// <summary>
    /// Bounds captured by MaximizeWindow and reapplied by Restore; they stay empty until the first
    /// maximize.
    /// </summary>
    private Rect _restoreLocation;
    /// <summary>
    /// Auto-close timer created by SetAutoCloseTimer; it is null before the first minimize and
    /// after it has fired.
    /// </summary>
    private DispatcherTimer _timer;
    private TimeSpan _time;
    /// <summary>
    /// See if user clicked 'does not want to register'
    /// </summary>
    bool closedBecauseDoesntWantToRegister = false;
    #endregion
    #region constructor





    public MainWindow() {
      AbSettings.G.log("MainWindow constructor called after static initialization: " + (DateTime.Now - App.startupTime).TotalMilliseconds + "ms");
      Instance = this;
      InitializeComponent();
      WindowState = WindowState.Normal;
      m_minMaxBox.Modus = AbGui.MinMaxButton.ModusTyps.Maximize;

      // Saved coordinates default to 10. Each axis is applied only if it falls inside some
      // screen's working area, and the axes are tested independently. For example, X=3000 on a
      // single screen spanning 0 to 1920 keeps the XAML Left value, while a valid Y is still used;
      // X and Y may also match different screens.
      int savedX = AbSettings.G.Sk.GetValue("Defaults.MainWindowPositionX", 10);
      int savedY = AbSettings.G.Sk.GetValue("Defaults.MainWindowPositionY", 10);
      bool setX = false;
      bool setY = false;
      foreach (var screen in ScreenHelper.AllScreens()) {
        if (screen.WorkingArea.Left <= savedX &&
            savedX < screen.WorkingArea.Right) {
          setX = true;
        }
        if (screen.WorkingArea.Top <= savedY &&
            savedY < screen.WorkingArea.Bottom) {
          setY = true;
        }
      }
      if (setX) {
        Left = savedX;
      }
      if (setY) {
        Top = savedY;
      }
      // read and set width and height
      int w = AbSettings.G.Sk.GetValue("Defaults.MainWindowWidth", -1);
      // A value of -1 means no width was stored. A stored width at or below a nonzero MinWidth is
      // raised to MinWidth, so 200 with a MinWidth of 600 becomes 600.
      if (w != -1) {
        if (MinWidth != 0 && w <= MinWidth) {
          w = (int)MinWidth;
        }
        Width = w;
      }

      int h = AbSettings.G.Sk.GetValue("Defaults.MainWindowHeight", -1);
      if (h != -1) {
        if (MinHeight != 0 && h <= MinHeight) {
          h = (int)MinHeight;
        }
        Height = h;
      }
    }
    #endregion
    /// <summary>
    /// Geometry is saved only from a visible window in Normal state, so minimized or maximized
    /// bounds never overwrite the stored values.
    /// </summary>
    private void m_window_Closing(object sender, CancelEventArgs e) {
      // store window location and size
      if (WindowState != WindowState.Minimized && 
          WindowState != WindowState.Maximized &&
          Visibility == Visibility.Visible) {
        // Size is stored only when it lies strictly between the minimum and the primary screen's
        // working area. Position is stored only when the window is smaller than that area, so a
        // screen-filling window leaves the previous values in place.
        if ((int)Width < ScreenHelper.Primary.WorkingArea.Width && (int)Width > MinWidth) {
          AbSettings.G.Sk.SetEntry("Defaults.MainWindowWidth", (int)Width);
        }
        if ((int)Height < ScreenHelper.Primary.WorkingArea.Height && (int)Height > MinHeight) {
          AbSettings.G.Sk.SetEntry("Defaults.MainWindowHeight", (int)Height);
        }
        if ((int)Width < ScreenHelper.Primary.WorkingArea.Width) {
          AbSettings.G.Sk.SetEntry("Defaults.MainWindowPositionX", (int)Left);
        }
        if ((int)Height < ScreenHelper.Primary.WorkingArea.Height) {
          AbSettings.G.Sk.SetEntry("Defaults.MainWindowPositionY", (int)Top);
        }

        // A pending auto-close is stopped here only when the geometry branch above ran.
        if (_timer != null) {
          if (_timer.IsEnabled) {
            _timer.Stop();
          }
        }
      }

      // if there is a custom balloon and the popup is open: Mainwindow will not be closed!
      if (C.N != null && (C.N.Queue.Count != 0 || (C.N.CustomBalloon != null && C.N.CustomBalloon.IsOpen == true))) {
        // A queued notification or an open custom balloon vetoes the close entirely, and nothing
        // after this point runs.
        e.Cancel = true;
        return;
      }

      // If CloseToTrayOption is not activated, then go totally down
      if (AbSettings.G.Sk.GetValue("MinimizeWindowOnClose", true) == false) {
        // The save runs on a worker task but the handler blocks on Wait, so the close waits until
        // the safe is written. It saves only when both a password and an active safe name are set.
        Task taskSaving = Task.Factory.StartNew(() => {
          if (MainList.Instance.SafePassword != null && MainList.Instance.ActiveSafeName != null) {
            MainList.Instance.SaveGlobalSafe(true);
            AbSettings.G.log("Exit: After Saving.....");
          }
        });
        taskSaving.Wait();


        // here an automatic sync of global safe would be fine
        if (MainList.Instance.MainObject._safeEntry.localChange &&
            MainList.Instance.MainObject._safeEntry.synchronizeActive) {
          // The user is asked only when the safe has local changes and synchronization is active.
          var answer = WPFMessageBox.Show(KeyDepot.Language.Instance.MainWindow_ExitProgrammMissingSnyc,
                                        KeyDepot.Language.Instance.MainWindow_ExitProgrammMissingSnycAsk,
                                        WPFMessageBoxButtons.YesNo);
          if (answer == WPFMessageBoxResult.Yes) {
            // The sync also runs on a worker task and is waited for synchronously before the
            // second save.
            Task syncTask = Task.Factory.StartNew(() => {
              MainModel.Instance.SyncSafeNow();
            });
            syncTask.Wait();
            // The sync queued its new entries on this thread: let them arrive, then save again.
            Dispatcher.Invoke(new Action(() => MainList.Instance.SaveGlobalSafe(false)), DispatcherPriority.Background);
          }
        }
      }
      else {
        // if the window will be hidden for doing something that the window does not stay visible
        if (AbSettings.G.Sk.GetValue("SafeAutoClose", true)) {
          SetAutoCloseTimer();
        }

        // Setting Minimized fires Window_StateChanged, which hides the window. Cancelling the
        // close keeps the window alive.
        this.WindowState = WindowState.Minimized;
        ShowInTaskbar = false;
        e.Cancel = true;
      }
    }

    private void SetAutoCloseTimer() {
      // The default is 30 minutes and -1 disables auto-close; for example, 45 gives a single
      // 45-minute interval.
      int minutes = AbSettings.G.Sk.GetValue("SafeAutoCloseMinutes", 30);
      // A timer from an earlier minimize must not fire later on its own.
      if (_timer != null) {
        _timer.Stop();
      }
      if (minutes != -1) {
        // The tick stops and clears the timer first so it fires only once. It then queues the exit
        // work on the dispatcher: save synchronously, dispose the NotifyIcon resource, start a new
        // process with "/minimize", and shut this one down.
        _timer = new DispatcherTimer(new TimeSpan(0, minutes, 0),
                                     DispatcherPriority.Normal,
                                     delegate {
                                       _timer.Stop();
                                       _timer = null;
                                       this.Dispatcher.BeginInvoke(new Action(() => {
                                         Task taskSaving = Task.Factory.StartNew(() => {
                                           if (MainList.Instance.SafePassword != null && MainList.Instance.ActiveSafeName != null) {
                                             MainList.Instance.SaveGlobalSafe(true);
                                             AbSettings.G.log("Exit: After Saving.....");
                                           }
                                         });
                                         taskSaving.Wait();
                                         var notifyIcon = (NotificationScheduler)this.FindResource("NotifyIcon");
                                         notifyIcon.Dispose();
                                         AbSettings.G.log("Automatic close the safe and then restart the application itself.");
                                         string processPath = Environment.ProcessPath;
                                         // "/minimize" is the argument LoginScreenWindow checks to
                                         // start hidden with its tray icon.
                                         Process.Start(processPath, "/minimize");
                                         Application.Current.Shutdown();
                                       }));
                                     },
                                     Application.Current.Dispatcher);
        _timer.Start();
      }
    }

    private void m_window_Loaded(object sender, RoutedEventArgs e) {
      // Registered as the application's main window before AppReady, so code that reads
      // Application.Current.MainWindow finds this window.
      Application.Current.MainWindow = this;
        AppReady();
        AbSettings.G.log("MainWindow Loaded finished after calling Regscreen-Test after: " + (DateTime.Now - App.startupTime).TotalMilliseconds + "ms (" + closedBecauseDoesntWantToRegister + ")");
    }

    private void AppReady() {
      // A new MainModel becomes the DataContext on each load; the next line reads
      // MainModel.Instance, relying on the constructor having set it.
      DataContext = new MainModel(m_formSwitcher);
      // with the initialization of the MainModel, load all safe entries
      MainModel.Instance.FormSwitcher.ShowForm(new SecuOverview());
      // The tray quick-access icon is shown unless the setting is turned off; it defaults to on.
      if (AbSettings.G.Sk.GetValue("QuickAccess", true)) {
        App.Instance.SetNotifyIcon(Visibility.Visible);
      }
    }

    private void AllPassword_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e) {
      // Clears the category selection, the category filter and any name filter, so the full list
      // shows again.
      SecuCategoryListViewModel.Instance.SetUnActiveToAllCategory();
      SecuListViewModel.Instance.DeactivateCategory();
      SecuListViewModel.Instance.ResetFilter();
    }

    private void Search_OnKeyDown(object sender, KeyEventArgs e) {
      if (e.Key == Key.Return) {
        e.Handled = true;
        // Enter in an empty field is consumed but neither searches nor shows the reset button.
        if (SearchField.Text.Length > 0) {
          SecuListViewModel.Instance.SearchByName(SearchField.Text);
          SearchReset.Visibility = Visibility.Visible;
        }
      }
    }

    #region --Methods--
    private void CloseButton_MouseDown(object sender, MouseButtonEventArgs e) {
      Close();
    }

    /// <summary>
    /// Double click titlebar: maximize or restore window
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void m_move_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) {
      // Only a double click toggles maximize; dragging is handled by m_move_MouseDown and
      // m_move_MouseMove.
      if (e.ClickCount == 2) {
        m_minMaxBox_MouseDown(sender, e);
      }
    }

    private void MinimizeButton_MouseDown(object sender, MouseButtonEventArgs e) {
      // The minimize button always arms the timer, unlike closing, which first checks
      // SafeAutoClose.
      SetAutoCloseTimer();
      this.WindowState = WindowState.Minimized;
      ShowInTaskbar = false;
    }

    private void m_minMaxBox_MouseDown(object sender, MouseButtonEventArgs e) {
      // Maximize is done by hand: MaximizeWindow sizes the window to the working area before
      // WindowState changes, and Restore reapplies the saved bounds before returning to Normal.
      if (m_minMaxBox.Modus == AbGui.MinMaxButton.ModusTyps.Maximize) {
        // clear autocloser
        if (_timer != null) {
          if (_timer.IsEnabled) {
            _timer.Stop();
          }
        }

        MaximizeWindow();
        WindowState = WindowState.Maximized;
        m_minMaxBox.Modus = AbGui.MinMaxButton.ModusTyps.Restore;
      }
      else {
        Restore();
        WindowState = WindowState.Normal;
        m_minMaxBox.Modus = AbGui.MinMaxButton.ModusTyps.Maximize;
      }
    }

    #region --Maximize/Restore--
    private void MaximizeWindow() {
      // Captured while the window is still in Normal state, so Restore returns to these exact
      // bounds.
      _restoreLocation = new Rect {
        Width = Width,
        Height = Height,
        X = Left,
        Y = Top,
      };

      // Uses the working area of the screen under the mouse cursor rather than its full bounds, so
      // the taskbar area is left free.
      var screen = System.Windows.Forms.Screen.FromPoint(System.Windows.Forms.Cursor.Position);

      Height = screen.WorkingArea.Height;
      Width = screen.WorkingArea.Width;
      Left = screen.WorkingArea.X;
      Top = screen.WorkingArea.Y;
    }

    private void Restore() {
      Height = _restoreLocation.Height;
      Width = _restoreLocation.Width;
      Left = _restoreLocation.X;
      Top = _restoreLocation.Y;
    }

    #endregion

    private void SearchReset_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e) {
      SearchField.Text = "";
      SecuListViewModel.Instance.ResetFilter();
      SearchReset.Visibility = Visibility.Hidden;
    }

    private void SearchIcon_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e) {
      SecuListViewModel.Instance.SearchByName(SearchField.Text);
      SearchReset.Visibility = Visibility.Visible;
    }

    private void m_move_MouseMove(object sender, MouseEventArgs e) {
      if (e.LeftButton == MouseButtonState.Pressed) {
        // Dragging a maximized window first drops it to Normal. DragMove returns only when the
        // mouse is released, and the Top from before the drag is then put back, so only horizontal
        // movement is kept.
        if (WindowState == WindowState.Maximized) {
          var currentTop = Top;
          WindowState = WindowState.Normal;
          this.DragMove();
          UpdateLayout();
          Top = currentTop;
        }
      }
    }

    private void m_move_MouseDown(object sender, MouseButtonEventArgs e) {
      if (e.LeftButton == MouseButtonState.Pressed) this.DragMove();
    }
    #endregion

    private void TestVersion_OnMouseDown(object sender, MouseButtonEventArgs e) {
      string lang = AbSettings.G.Language.LanguageCultureName;

      // Only the culture name "de" gets the German link; every other language opens the English
      // one.
      if (lang == "de") {
        InternetTools.OpenURL(AbSettings.G.S.BuyLink_de);
      }
      else {
        InternetTools.OpenURL(AbSettings.G.S.BuyLink_en);
      }
    }

    /// <summary>
    /// Setting the state back to normal or maximized (tray, "Open KeyDepot", expand) shows the
    /// hidden window again and stops the auto-close timer started when it was hidden.
    /// </summary>
    protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e) {
      base.OnPropertyChanged(e);
      // Only WindowState changes to Normal or Maximized act here, undoing the hiding done in
      // Window_StateChanged.
      if (e.Property == WindowStateProperty && WindowState != WindowState.Minimized) {
        Visibility = Visibility.Visible;
        ShowInTaskbar = true;
        Activate();
        if (_timer != null) {
          _timer.Stop();
        }
      }
    }

    private void Window_StateChanged(object sender, EventArgs e) {
      switch (WindowState) {
        case WindowState.Minimized:
          // Minimizing by any route hides the window and removes its taskbar entry;
          // OnPropertyChanged reverses both when the state leaves Minimized.
          Visibility = Visibility.Hidden;
          ShowInTaskbar = false;
          break;
      }
    }
  }
}
