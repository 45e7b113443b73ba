/*
 * Puts a decrypted username or password from a PasswordEntry on the clipboard and starts two timed
 * jobs for each copy. One job clears the clipboard after _secondsToCopy seconds. The other drives
 * a one-second System.Timers.Timer that shrinks InMemoryHeight, and when it ends it resets the
 * height and ActiveMemory. Both jobs sleep on a pool thread and run their continuation on the
 * synchronization context captured when the copy starts, so copies must start on the UI thread.
 * Each new copy cancels the pending jobs of the previous copy first, so only the latest copy
 * decides when the clipboard is cleared and the countdown ends.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using System.Windows.Input;
using AbSettings;
using KeyDepot.CoreClasses;
using KeyDepot.Utils;

namespace KeyDepot.ViewModel
{
    /// <summary>
    /// Copies a decrypted username or password to the clipboard and clears it after _secondsToCopy
    /// seconds, while InMemoryHeight counts down once per second for the visual countdown.
    /// </summary>
    class CopyPasswordEntryFormViewModel : ViewModelBase
    {
        #region Private Fields
        bool _activeMemory;
        private CancellationTokenSource _tokenClipboard;
        private CancellationTokenSource _tokenCounter;
        private System.Timers.Timer _timer;
        private Task _clipboardTask;
        private Task _counterTask;
        RelayCommand _copyUsernameCmd;
        RelayCommand _copyPasswordCmd;
        /// <summary>
        /// Full height of the countdown bar; InMemoryHeight starts here and is set back to it after
        /// each countdown.
        /// </summary>
        private int _heightOfCounter = 106;
        private int _inMemoryHeight = 106;
        /// <summary>
        /// Seconds counted by the current timer; StartTimer resets it to zero for every copy.
        /// </summary>
        private int _ticks;
        /// <summary>
        /// Read once per instance from the settings, 60 when not set; it sets both the clipboard
        /// wait and the countdown length.
        /// </summary>
        readonly int _secondsToCopy = G.Sk.GetValue("SecondsToCopy", 60);
        #endregion

        #region Properties
        /// <summary>
        /// True while a copied value waits to be cleared; each copy sets it and the countdown
        /// continuation clears it.
        /// </summary>
        public bool ActiveMemory
        {
            get { return _activeMemory; }
            set
            {
                _activeMemory = value;
                InvokePropertyChanged("ActiveMemory");
            }
        }

        public int InMemoryHeight
        {
            get { return _inMemoryHeight; }
            set
            {
                _inMemoryHeight = value;
                InvokePropertyChanged("InMemoryHeight");
            }
        }

        #endregion
        private void StartTimer()
        {
            _tokenCounter = new CancellationTokenSource();
            CancellationToken ct = _tokenCounter.Token;
            _ticks = 0;
            // A fresh timer for every copy; CopyStringToClipboard disposes the previous one when
            // its countdown is still pending.
            _timer = new System.Timers.Timer(1000);
            _timer.Elapsed += ReduceHeightItemInMemory;
            _timer.Enabled = true;

            // A running wait is not interrupted, but once a newer copy has cancelled the token its
            // continuation leaves the newer countdown alone.
            _counterTask = Task.Factory.StartNew(() => Thread.Sleep(_secondsToCopy * 1000), ct).ContinueWith(t =>
                {
                    if (ct.IsCancellationRequested)
                    {
                        return;
                    }
                    Console.WriteLine("Kill the Timer for the Counter");
                    // Ends the ticks for this copy before the bar is restored to its full height.
                    _timer.Dispose();
                    ActiveMemory = false;
                    InMemoryHeight = _heightOfCounter;
                }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        public static void ClearClipboard()
        {
            // Static, so it clears the clipboard at once without touching the countdown or the
            // pending timed clear.
            Clipboard.Clear();
        }

        private void ClearClipboardAfterSomeSeconds()
        {
            _tokenClipboard = new CancellationTokenSource();
            CancellationToken ct = _tokenClipboard.Token;

            // Each copy starts a fresh wait. An earlier wait that is still pending has been
            // cancelled, so it does not clear the newer copy.
            _clipboardTask =Task.Factory.StartNew(() => Thread.Sleep(_secondsToCopy*1000), ct).ContinueWith(t =>
                {
                    if (ct.IsCancellationRequested)
                    {
                        return;
                    }
                    Console.WriteLine("Clear the clipboard...");
                    Clipboard.Clear();
                },TaskScheduler.FromCurrentSynchronizationContext());
        }

        void CopyStringToClipboard(string parameter)
        {
            // A continuation that is still waiting for its sleep reports WaitingForActivation,
            // which marks a countdown from an earlier copy as still running; it is stopped and the
            // bar refilled before the new one starts.
            if (_counterTask != null && _counterTask.Status == TaskStatus.WaitingForActivation)
            {
                _timer.Dispose();
                _tokenCounter.Cancel();
                _tokenCounter.Dispose();
                InMemoryHeight = _heightOfCounter;
            }
            
            // The countdown restarts from zero for every copy, even when the same value is copied
            // again.
            ActiveMemory = true;
            StartTimer();
            try
            {
                // Same check for the pending clipboard clear; cancelling it stops the old
                // continuation from clearing the text set below.
                if (_clipboardTask != null && _clipboardTask.Status == TaskStatus.WaitingForActivation)
                {
                    Console.WriteLine("Kill the Tread for Clearing Clipboard");
                    _tokenClipboard.Cancel();
                    _tokenClipboard.Dispose();    
                }
                
                ClearClipboardAfterSomeSeconds();
            }
            catch (Exception ex)
            {
                // The failure is only logged, and the text is still copied below, possibly with no
                // timed clear scheduled.
                G.log("Can´t Clear Clipboard" + ex.GetBaseException());
            }
            try
            {
                Console.WriteLine("Set Text to the Clipboard");
                // If this fails, the countdown and the scheduled clear still run.
                Clipboard.SetText(parameter);
            }
            catch (Exception ex)
            {
                G.log("Can´t copy string to Clipboard. Error:" + ex.GetBaseException());
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread from System.Timers.Timer. The height follows the seconds
        /// counted so far, so the bar is empty when the interval ends.
        /// </summary>
        private void ReduceHeightItemInMemory(object sender, ElapsedEventArgs e)
        {
            _ticks++;
            // Multiplying before dividing keeps whole-number steps: with 60 seconds, tick 1 gives
            // 106 - 106/60 = 105, tick 30 gives 106 - 53 = 53 and tick 60 gives 0.
            InMemoryHeight = _heightOfCounter - _heightOfCounter * _ticks / _secondsToCopy;
        }

        private void DoCopyUsername(PasswordEntry parameter)
        {
            // The username is decrypted with the entry's passwordsalt, the same salt used for the
            // password.
            CopyStringToClipboard(SimpleAes.AesDecryption(parameter.username, parameter.passwordsalt));
        }

        public ICommand CopyUsername
        {
            get
            {
                if (_copyUsernameCmd == null)
                {
                    // Created once, on first access; the command parameter must be a
                    // PasswordEntry, because the cast throws for any other non-null type.
                    _copyUsernameCmd = new RelayCommand(o => DoCopyUsername((PasswordEntry) o));
                }
                return _copyUsernameCmd;
            }
        }

        private void DoCopyPassword(PasswordEntry parameter)
        {
             CopyStringToClipboard(SimpleAes.AesDecryption(parameter.password, parameter.passwordsalt));
        }

        public ICommand CopyPassword
        {
            get
            {
                if (_copyPasswordCmd == null)
                {
                    _copyPasswordCmd = new RelayCommand(o => DoCopyPassword((PasswordEntry) o));
                }
                return _copyPasswordCmd;
            }
        }

    }
}
