using System;
using System.Threading;
using AbGui.FormSwitcher;
using AbSettings;
using KeyDepot.Cloud;
using KeyDepot.CoreClasses;

namespace KeyDepot.Model
{
    /// <summary>
    /// DataContext of the main window: the form switcher, the sync state and the periodic cloud
    /// sync of the open safe (every synchronizeFreq minutes while synchronizeActive is set).
    /// </summary>
    public class MainModel : ViewModelBase
    {
        private readonly object _syncLock = new object();
        private readonly object _timerLock = new object();
        private Timer _cloudTimer;
        private bool _activeSync;

        public static MainModel Instance { get; private set; }

        public MainModel(FormSwitcher formSwitcher)
        {
            Instance = this;
            FormSwitcher = formSwitcher;
            RestartCloudTimer();
        }

        public FormSwitcher FormSwitcher { get; private set; }

        /// <summary>
        /// True while a cloud request runs.
        /// </summary>
        public bool ActiveSync
        {
            get { return _activeSync; }
            set
            {
                _activeSync = value;
                InvokePropertyChanged("ActiveSync");
            }
        }

        /// <summary>
        /// Synchronizes the open safe with the cloud and saves it; blocks until done. Returns the
        /// CloudManager's result (1 = success).
        /// </summary>
        public int SyncSafeNow()
        {
            lock (_syncLock)
            {
                ActiveSync = true;
                try
                {
                    MainObject safe = MainList.Instance.MainObject;
                    CloudManager manager = new CloudManager(safe._userEntry.username, safe._userEntry.password);
                    int result = manager.SynchronizeSafe(safe._safeEntry.version);
                    if (result == 1)
                        MainList.Instance.SaveGlobalSafe(false);
                    else
                        G.log("SyncSafeNow: Synchronization fails with code " + result);
                    return result;
                }
                catch (Exception ex)
                {
                    G.log("SyncSafeNow: Error:" + ex.GetBaseException());
                    return 500;
                }
                finally
                {
                    ActiveSync = false;
                }
            }
        }

        /// <summary>
        /// Stops the periodic sync and starts it again from the safe's current settings.
        /// </summary>
        public void RestartCloudTimer()
        {
            lock (_timerLock)
            {
                if (_cloudTimer != null)
                {
                    _cloudTimer.Dispose();
                    _cloudTimer = null;
                }
                SafeEntry safeEntry = MainList.Instance.MainObject._safeEntry;
                if (safeEntry.synchronizeActive && safeEntry.synchronizeFreq > 0)
                {
                    TimeSpan period = TimeSpan.FromMinutes(safeEntry.synchronizeFreq);
                    _cloudTimer = new Timer(delegate
                    {
                        // The sync queues its new entries on the UI thread: save again once they
                        // have arrived, without waiting for them here.
                        if (SyncSafeNow() == 1)
                            System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() => MainList.Instance.SaveGlobalSafe(false)), System.Windows.Threading.DispatcherPriority.Background);
                    }, null, period, period);
                }
            }
        }
    }
}
