using System;
using System.Collections.Generic;
using System.Configuration;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Threading;
using AbAutostartManager;
using AbCommons.Collections;
using AbGui;
using AbGui.Commands;
using AbGui.Controls.NotifyIcon;
using AbGui.NotifyIcon;
using AbSettings;
using AbSettingsKeeper;
using KeyDepot.Cloud;
using KeyDepot.Controls.TrayPopup;
using KeyDepot.Controls.Windows;
using KeyDepot.CustomDialog;
using KeyDepot.Model;
using KeyDepot.Properties;
using WindowsFormsApplication = System.Windows.Forms.Application;
using ThreadExceptionEventArgs = System.Threading.ThreadExceptionEventArgs;
using AbApi;
using AbWpfRegistration;
using Settings = KeyDepot.Properties.Settings;

namespace KeyDepot
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App
    {
        #region Properties

        NotificationScheduler _notifyIcon;

        private CloudManager _cloudManager;

        private DispatcherTimer _cloudTimer;

        public static DateTime startupTime = DateTime.Now;

        public static App Instance { get; private set; }

        [System.Runtime.InteropServices.DllImport("user32", ExactSpelling = true, SetLastError = true)]
        public static extern bool SetForegroundWindow(IntPtr hwnd);

        private static Mutex s_mutex;

        [System.Runtime.InteropServices.DllImport("user32.dll", SetLastError = true)]
        static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        static string MUTEXNAME
        {
            get { return "Obrotia." + G.S.AppName; }
        }

        public static Dictionary<string, string> CommandLineParameters;

        /// <summary>
        /// Static initializer supplies values for Settings.Default (AbCore Style)
        /// </summary>
        static App()
        {
            try
            {
                foreach (SettingsProperty item in Settings.Default.Properties)
                {
                    if (item.PropertyType == typeof (string))
                    {
                            //test if properties exists in AbCore.Settings
                            var t = typeof(AbSettings.Properties.Settings);
                            if (t.GetProperty(item.Name) != null)
                            {
                                var prop = typeof (AbSettings.Properties.Settings).GetProperty(item.Name);
                                prop.SetValue(AbSettings.Properties.Settings.Default, item.DefaultValue, null);
                            }
                            else //save Settings in OtherSettings
                            {
                                //save all settings from this class to the CoreSettings.OtherSettings for later automatic saving
                                AbSettings.G.S_OtherSettings.Add(item.Name, item.DefaultValue as string);
                            }
                    }
                }

                //Set LicenseState....
                AbSettings.G.LicenseType = AbCommons.Enums.LicenseTypeEnum.KeyDepotStarter;
            }
            catch (NullReferenceException e)
            {
                G.log("Something is WRONG. Do you have the project AbCore.AbSettings referenced in your project?");
                G.log(e.Message);
                G.log(e.StackTrace);
            }
        }

        #endregion

        #region Methods

        public void ShowMainWindowAndFocusSearch()
        {
            MainWindow.WindowState = WindowState.Normal;
            Controls.Windows.MainWindow.Instance.SearchField.Select(0, 0);
            Controls.Windows.MainWindow.Instance.SearchField.Focus();
            MainWindow.Focus();
        }

        public void SetNotifyIcon(Visibility visibility)
        {
            _notifyIcon = (NotificationScheduler)FindResource("NotifyIcon");
            if (G.Sk.GetValue("QuickAccess", true))
            {

                // The popup binds the one tray view model, made here the first time.
                if (ViewModel.TrayPopupViewModel.Instance == null)
                {
                    new ViewModel.TrayPopupViewModel();
                }
                _notifyIcon.TrayPopup = new KeyDepotTray();

                _notifyIcon.TrayMouseDoubleClick += NotifyIcon_OnTrayMouseDoubleClick;
                _notifyIcon.PauseNotifications = false;
            }

            _notifyIcon.Visibility = visibility;
        }

        public void SetNotifyIconOnLogin(Visibility visibility)
        {
            _notifyIcon = (NotificationScheduler)FindResource("NotifyIcon");

            _notifyIcon.Visibility = visibility;
        }

        public void UnSetNotifyIcon()
        {
            _notifyIcon = (NotificationScheduler)FindResource("NotifyIcon");

            if (_notifyIcon != null
                && _notifyIcon.IsInitialized)
            {
                _notifyIcon.Visibility = Visibility.Hidden;
                _notifyIcon.PauseNotifications = true;
            }
        }

        void Application_Startup(object sender, StartupEventArgs e)
        {

            CommandLineParameters = DictionaryHelper.CommandLineArgsToDictionary(e.Args, new List<string>() { "expectedKeyValueKeyName1", "anotherExpectedKey" });
            
            Instance = this;
            // Creating these resources now sets Language.Instance and NotificationScheduler.Instance.
            FindResource("static_language");
            FindResource("NotifyIcon");

            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
            Dispatcher.UnhandledException += Dispatcher_UnhandledException;
            WindowsFormsApplication.ThreadException += Application_ThreadException;

            G.log("Static initialization took: " + (DateTime.Now - startupTime).TotalMilliseconds + "ms");

            if (!G.IsPortable)
            {
                if (G.Sk.GetValue("AutoStartApplication", false))
                {
                    var appPath = System.Reflection.Assembly.GetExecutingAssembly().Location;
                    var manager = new AutostartManager(G.Sk.AppName,
                                                       appPath,
                                                       "/minimize");
                    manager.SyncAutostart(G.Sk.GetValue("AutoStartApplication", true));
                }
            }
            
            InitApp();
        }

        public void InitApp()
        {

            ThreadPool.QueueUserWorkItem(delegate
                {
                    try
                    {
                        var call = new AbApiCall();
                        call.Call(false);
                    }
                    catch (Exception ex)
                    {
                        G.log(ex);
                    }
                });

            G.log("AbAPICall initialization finished after: " + (DateTime.Now - startupTime).TotalMilliseconds + "ms");
            G.log(G.Language.GetEntry("AbCore.AbUpdater.MessageConnect"));

            if (String.IsNullOrEmpty(G.S.AppName))
                throw new ApplicationException("Settings.AppName may not be empty");
            if (String.IsNullOrEmpty(G.S.AppVersion))
                throw new ApplicationException("Settings.AppVersion may not be empty");
            if (String.IsNullOrEmpty(G.S.ApplicationTitle))
                G.S.ApplicationTitle = G.S.AppName;
            if (String.IsNullOrEmpty(G.S.UpdateAppName))
                G.S.UpdateAppName = G.S.AppName;

            G.log("Logging initialize");


            var isVeryFirstTimeInstall = G.Sk.GetValue("SettingKeyIsVeryFirstTimeInstall", true);


            if (isVeryFirstTimeInstall)
            {
                G.Sk.SetEntry("SettingKeyVeryFirstTimeInstallDate", DateTime.Now);
                G.Sk.SetEntry("SettingKeyIsVeryFirstTimeInstall", false);
            }

#if !PortableVersion
            try
            {
                //fire single instance with mutex, kills other process
                WpfSingleInstance.Make(MUTEXNAME, this);
            }
            catch (Exception ex)
            {
                G.log("WpfSingleInstance has a problem. Error:" + ex.GetBaseException());
            }
#endif
        }

        public static void CheckForUpdatesRemovingIgnoreEntries()
        {
            CheckForUpdates();
        }


        public static void CheckForUpdates(bool duringStartup = false)
        {
            ThreadPool.QueueUserWorkItem(delegate
            {
                try
                {
                    AbApiCall call = new AbApiCall();

                    call.ApiCallFinished += (_, __) =>
                                            {
                                                if (call.updateWasFound)
                                                {
                                                    //do nothing here, since there is another uniquekey for the no update found screen
                                                    return;
                                                }

                                                if (!duringStartup)
                                                {
                                                    foreach (SettingEntry entry in G.Sk.GetEntriesThatStartWith("IgnoreNotification.Version"))
                                                    {
                                                        G.Sk.RemoveEntry(entry);
                                                    }
                                                }

                                                Application.Current.Dispatcher.BeginInvoke((ThreadStart)(() =>
                                                {
                                                    DefaultNotificationPopup popup = new DefaultNotificationPopup();
                                                    BalloonModel model = new BalloonModel();
                                                    model.Text = C.L.NoUpdateFound;
                                                    model.ButtonText = C.L.MsgBox_OK;
                                                    model.ButtonCommand = new DelegateCommand((o) => NotificationScheduler.Instance.CloseBalloon());
                                                    model.UniqueIgnoreKey = "Default.NoUpdatesFoundIgnoreKey";
                                                    model.IgnoreButtonCommand = new DelegateCommand((o) => model.IgnoreThisBalloonInTheFuture());
                                                    popup.DataContext = model;
                                                    C.N.Balloon(popup, 20000, System.Windows.Controls.Primitives.PopupAnimation.Slide, false);
                                                }));


                                            };
                    call.Call(false);
                }
                catch (Exception ex)
                {
                    G.log(ex);
                }
            });
        }

        

        public static bool SetForegroundWindow(Window window)
        {
            return SetForegroundWindow(new WindowInteropHelper(window).Handle);
        }

        public static bool SetForegroundWindow()
        {
            IntPtr hWnd = FindWindow(null, G.S.ApplicationTitle);
            if (hWnd == IntPtr.Zero)
                hWnd = FindWindow(null, G.S.ApplicationTitle); //sometimes the window class is not existing

            return SetForegroundWindow(hWnd);
        }

        void Dispatcher_UnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            e.Handled = true;
            Thread.Sleep(2000);
            C.ReportBug(e.Exception);
        }

        void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
        {
            C.ReportBug(e.Exception);
        }

        void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            C.ReportBug((Exception)e.ExceptionObject);
        }

        internal static void ReleaseMyMutex()
        {
            try
            {
                if (s_mutex != null)
                    s_mutex.ReleaseMutex();
            }
            catch (Exception) { }
        }

        private void Application_Exit(object sender, ExitEventArgs e)
        {
            NotificationScheduler notifyIcon = (NotificationScheduler)FindResource("NotifyIcon");
            notifyIcon.Dispose();

            ForceQuitNow();
        }

        private void ForceQuitNow()
        {
            G.log("Exit");
            try
            {
                if (C.N != null)
                {
                    C.N.Visibility = Visibility.Hidden;
                    C.N.Dispose();
                }

                ThreadPool.QueueUserWorkItem(delegate
                {
                    Thread.Sleep(500);
                    System.Diagnostics.Process.GetCurrentProcess().Kill();
                });
            }
            catch { }
            ReleaseMyMutex();

        }

        private void Click_StartKeyDepot(object sender, RoutedEventArgs e)
        {
            if (MainWindow.WindowState == WindowState.Minimized)
            {
                MainWindow.WindowState = WindowState.Normal;
            }
            MainWindow.Show();
        }

        private void Click_CloseKeyDepot(object sender, RoutedEventArgs e)
        {
            var syncTask = System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                if (MainList.Instance.SafePassword != null &&
                MainList.Instance.ActiveSafeName != null)
                {
                    //Close the Safe Explicitly
                    MainList.Instance.SaveGlobalSafe(true);
                    G.log("Exit: After Saving.....");
                }
            });

            syncTask.Wait();

            if (MainList.Instance.MainObject._safeEntry.localChange &&
            MainList.Instance.MainObject._safeEntry.synchronizeActive)
            {
                //User has changed something before closing the Application but didn´t sync 
                var res = WPFMessageBox.Show(Language.Instance.MainWindow_ExitProgrammMissingSnyc
                , Language.Instance.MainWindow_ExitProgrammMissingSnycAsk, WPFMessageBoxButtons.YesNo);

                if (res == WPFMessageBoxResult.Yes)
                {
                    var syncNowTask = System.Threading.Tasks.Task.Factory.StartNew(() =>
                    {
                        MainModel.Instance.SyncSafeNow(); //sync of the new uploaded safe to the server
                    });

                    syncNowTask.Wait();
                    // The sync queued its new entries on this thread: let them arrive, then save again.
                    Dispatcher.Invoke(new Action(() => MainList.Instance.SaveGlobalSafe(false)), DispatcherPriority.Background);
                }
            }

            Application.Current.Shutdown();
        }

        private void NotifyIcon_OnTrayMouseDoubleClick(object sender, RoutedEventArgs e)
        {
            if (MainList.Instance.ActiveSafeName != null)
            {
                MainWindow.WindowState = WindowState.Normal;
                MainWindow.ShowInTaskbar = true;
            }
            else
            {
                ResetLoginWindow(sender, e);
            }

        }

        private void ResetLoginWindow(object sender, EventArgs e)
        {
            MainWindow.WindowState = WindowState.Normal;
            MainWindow.ShowInTaskbar = true;
            LoginScreenWindow.Instance.Visibility = Visibility.Visible;
        }

        private void App_SessionEnding(object sender, SessionEndingCancelEventArgs e)
        {

            var syncTask = System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                if (MainList.Instance.SafePassword != null &&
                MainList.Instance.ActiveSafeName != null)
                {
                    //Close the Safe Explicitly
                    MainList.Instance.SaveGlobalSafe(true);
                    G.log("Exit: Saving the current Safe on Session exit...");
                }
            });

            syncTask.Wait();

            if (G.Sk.GetValue("SafeExitOnSessionExit", true))
            {
                NotificationScheduler notifyIcon = (NotificationScheduler)FindResource("NotifyIcon");
                notifyIcon.Dispose();

                G.log("Automatic close the safe and then restart the application itself.");
                System.Diagnostics.Process.Start(Environment.ProcessPath, "/minimize");

                Current.Shutdown();
            }

        }

        #endregion
    }
}
