/*
 * Backs the cloud settings form. It mirrors the cloud username, account-created flag, sync switch
 * and sync rate from the shared MainList object, and offers commands to register an account on the
 * server, save the settings, delete the account and test the connection. Creating an account sends
 * the local user and safe to KeyDepotClient.CreateUser. Only if that call succeeds does it upload
 * every local category and password, converted into the REST interface's own types. Deleting and
 * testing run on a thread-pool thread with MainModel.Instance.ActiveSync set while they run, and
 * their dialogs are marshalled back through the application dispatcher. Creating, saving and a
 * successful delete end by calling MainModel.Instance.RestartCloudTimer.
 */
using System.Collections.Generic;
using AbSettings;
using AbGui.Commands;
using KeyDepot.Controls;
using KeyDepot.Controls.Forms;
using KeyDepot.CoreClasses;
using KeyDepot.CustomDialog;
using KeyDepot.Model;
using System.Windows.Input;

namespace KeyDepot.ViewModel
{
    class CloudManagerEntryViewModel : ViewModelBase
    {
        /// <summary>
        /// Static instance so all view is connected
        /// </summary>
        static CloudManagerEntryViewModel _instance = null;

        /// <summary>
        /// Gets the instance for the CloudManagerEntryViewModel
        /// </summary>
        public static CloudManagerEntryViewModel Instance
        {
            // Null until the first constructor call; nothing in this class resets it.
            get { return _instance; }
        }

        #region Constructor/Destrucor

        /// <summary>
        /// Initializes a new instance of CloudManagerEntryViewModel
        /// </summary>
        public CloudManagerEntryViewModel()
        {

            // Only the first instance constructed is kept. Later instances work as view models but
            // do not replace Instance.
            if (_instance == null)
            {
                _instance = this;
            }
        }

        #endregion Constructor/Destrucor

        #region Properies


        /// <summary>
        /// Gets/sets the Cloud Username
        /// </summary>
        string _cloudUsername = MainList.Instance.MainObject._userEntry.username;
        /// <summary>
        /// The backing fields in this region are initialized from MainList when the view model is
        /// constructed, so MainList.Instance.MainObject must already hold its user and safe entries
        /// by then. Later changes to MainList are not reflected in these fields unless a setter is
        /// called.
        /// </summary>
        public string CloudUsername
        {
            get
            {
                return _cloudUsername;
            }
            // Unlike CloudSynchronizationRate, this setter changes only the view model. The stored
            // username is written by CreateCloudUser, SaveCloudManagerSettings and
            // DeleteCloudUser.
            set
            {
                _cloudUsername = value;
                InvokePropertyChanged("CloudUsername");
            }
        }

        /// <summary>
        /// Gets/sets the Cloud Created state
        /// </summary>
        bool _cloudCreated = MainList.Instance.MainObject._safeEntry.cretedCloudUser;
        public bool CloudCreated
        {
            get
            {
                return _cloudCreated;
            }
            // Only the form's copy changes here; the commands set _safeEntry.cretedCloudUser
            // separately.
            set
            {
                _cloudCreated = value;
                InvokePropertyChanged("CloudCreated");
            }
        }

        /// <summary>
        /// Gets/sets the Cloud activation state
        /// </summary>
        bool _cloudActive = MainList.Instance.MainObject._safeEntry.synchronizeActive;
        public bool CloudActive
        {
            get
            {
                return _cloudActive;
            }
            // The form's switch reaches _safeEntry.synchronizeActive only through
            // SaveCloudManagerSettings or the commands that write that flag directly.
            set
            {
                _cloudActive = value;
                InvokePropertyChanged("CloudActive");
            }
        }


        /// <summary>
        /// Gets/sets the Cloud Synchronization rate
        /// </summary>
        int _cloudSynchronizationRate = MainList.Instance.MainObject._safeEntry.synchronizeFreq;
        public int CloudSynchronizationRate
        {
            get
            {
                return _cloudSynchronizationRate;
            }
            set
            {
                _cloudSynchronizationRate = value;
                // The rate is written to the safe entry at once, without waiting for the save
                // command. The timer, however, is only restarted by SaveCloudManagerSettings,
                // CreateCloudUser or a successful delete.
                MainList.Instance.MainObject._safeEntry.synchronizeFreq = value;
                InvokePropertyChanged("CloudSynchronizationRate");
            }
        }

        #endregion Properies

        #region Commands

        /// <summary>
        /// Calls the Createuser methode to make a new User on the Server
        /// </summary>
        public ICommand CreateCloudUser
        {
            get
            {
                // A new command object is built on every get.
                return new DelegateCommand((param) => {

                    // The username must be non-null, at least four characters long and pass the
                    // email regex. For example, "a@b" has length 3, so it is rejected before the
                    // regex runs.
                    if (CloudUsername == null || CloudUsername.Length < 4 || !(AbCommons.Internet.InternetTools.IsEmailValidRegex(CloudUsername)))
                    {
                        WPFMessageBox.Show(Language.Instance.UsernameInvalid, Language.Instance.WizardCreateSafe_Page2NotValidUsername);
                        return;
                    }
                    //User erstellen entry4.2
                    KeyDepotRestInterface.CoreClasses.UserEntry entry = new KeyDepotRestInterface.CoreClasses.UserEntry()
                    {
                        comment = "Created by CloudSettings",
                        createTS = MainList.Instance.MainObject._userEntry.createTS,
                        password = MainList.Instance.MainObject._userEntry.password,
                        salt = MainList.Instance.MainObject._userEntry.salt,
                        user_id = MainList.Instance.MainObject._userEntry.user_id,
                        username = CloudUsername
                    };

                    //Safe erstellen entry4.2
                    KeyDepotRestInterface.CoreClasses.SafeEntry safe = new KeyDepotRestInterface.CoreClasses.SafeEntry()
                    {
                        deletedCategories = MainList.Instance.MainObject._safeEntry.deletedCategories,
                        deletedItems = MainList.Instance.MainObject._safeEntry.deletedItems,
                        safe_id = MainList.Instance.MainObject._safeEntry.safe_id,
                        safeName = MainList.Instance.MainObject._safeEntry.safeName,
                        userID = MainList.Instance.MainObject._safeEntry.userID,
                        version = MainList.Instance.MainObject._safeEntry.version
                    };

                    //User erstellen
                    KeyDepotRestInterface.KeyDepotClient client = new KeyDepotRestInterface.KeyDepotClient();
                    // The user account and the safe metadata are sent together; categories and
                    // passwords are not part of this call.
                    KeyDepotRestInterface.CoreClasses.UserStatus userStatus = client.CreateUser(entry, safe);
                    // Only an explicit success goes on to upload data. Any other status takes the
                    // error branch, where no local state is marked as created.
                    if (userStatus != null && userStatus.success == true)
                    {
                        var categories = MainList.Instance.MainObject._categoryEntries;
                        var passwords = MainList.Instance.MainObject._passwordEntries;

                        //Transform CategoryEntry
                        List<KeyDepotRestInterface.CoreClasses.CategoryEntry> transformedCategories =
                            new List<KeyDepotRestInterface.CoreClasses.CategoryEntry>();

                        // Each local category is copied into the REST type using only these five
                        // fields.
                        foreach (CoreClasses.CategoryEntry category in categories)
                        {
                            KeyDepotRestInterface.CoreClasses.CategoryEntry send = new KeyDepotRestInterface.CoreClasses.CategoryEntry();
                            send.category_id = category.category_id;
                            send.category_name = category.category_name;
                            send.safe_id = category.safe_id;
                            send.version = category.version;
                            send.position = category.position;
                            transformedCategories.Add(send);
                        }

                        //Transform PwEntry
                        List<KeyDepotRestInterface.CoreClasses.PasswordEntry> transformedPasswords =
                            new List<KeyDepotRestInterface.CoreClasses.PasswordEntry>();
                        foreach (PasswordEntry pass in passwords)
                        {
                            KeyDepotRestInterface.CoreClasses.PasswordEntry send = new KeyDepotRestInterface.CoreClasses.PasswordEntry();
                            send.password_id = pass.password_id;
                            send.password = pass.password;
                            send.category_id = pass.category_id;
                            // The local field is named passwordsalt; the REST field is
                            // password_salt.
                            send.password_salt = pass.passwordsalt;
                            send.safe_id = pass.safe_id;
                            send.version = pass.version;
                            send.domain = pass.domain;
                            send.comment = pass.comment;
                            send.name = pass.name;
                            send.username = pass.username;
                            send.user_fields = pass.user_fields;
                            transformedPasswords.Add(send);
                        }
                        // The upload authenticates with the new cloud username and the password
                        // value stored in the local user entry, the same value sent in CreateUser.
                        client.Username = CloudUsername;
                        client.Password = MainList.Instance.MainObject._userEntry.password;
                        // The REST types are built first because this call takes lists of those
                        // types, not the local ones.
                        client.UpdateCategoryPasswords(transformedCategories, transformedPasswords);

                        //Save done
                        MainList.Instance.MainObject._userEntry.username = CloudUsername;
                        // Local state is marked only after the upload call returns. These are the
                        // same flags that DeleteCloudUser clears.
                        MainList.Instance.MainObject._safeEntry.cretedCloudUser = true;
                        CloudCreated = true;
                        CloudActive = true;
                        // SecuListViewModel keeps its own CloudActive flag, which is set here as
                        // well.
                        SecuListViewModel.Instance.CloudActive = true;
                        MainList.Instance.MainObject._safeEntry.synchronizeActive = true;
                        // Sync is switched on in storage before the timer restart, so the restart
                        // runs with sync active.
                        MainModel.Instance.RestartCloudTimer();
                        WPFMessageBox.Show(Language.Instance.CloudManager_Save, Language.Instance.CloudManager_SaveLong);
                    }
                    else
                    {
                        // The failure is logged with the server's error code and message before a
                        // dialog is chosen.
                        G.log("Can´t create the User on the Server. ErrorCode:" + userStatus.error.errorcode + " ErroMessages:" + userStatus.error.errormsg);
                        // 402 is reported as a cloud account that already exists. Sync is switched
                        // off in the form and the name is cleared, while the stored user and safe
                        // entries are left as they were.
                        if (userStatus.error.errorcode == 402)
                        {
                            CloudActive = false;
                            CloudUsername = "";
                            WPFMessageBox.Show(Language.Instance.CloudManagerForm_CloudAllreadyExits, Language.Instance.CloudManagerForm_CloudAllreadyExitsLong,
                                WPFMessageBoxImage.Error);
                        }
                        else if (userStatus.error.errorcode == 404)
                        {
                            // 404 is reported as server not available, and the form state is left
                            // unchanged.
                            WPFMessageBox.Show(Language.Instance.ErrorServerNotAvailable, Language.Instance.ErrorServerNotAvailable);
                        }
                        else
                        {
                            // Any other error code gets a generic error dialog.
                            WPFMessageBox.Show(Language.Instance.Error, Language.Instance.ErrorHappened);
                        }
                    }
                });
            }
        }

        /// <summary>
        /// Saves the settings of the cloud
        /// </summary>
        public ICommand SaveCloudManagerSettings
        {
            get
            {
                // Copies the form values into MainList. _cloudActive is read directly and holds
                // the same value the CloudActive property returns.
                return new DelegateCommand((param) => {
                    MainList.Instance.MainObject._userEntry.username = CloudUsername;
                    MainList.Instance.MainObject._safeEntry.synchronizeActive = _cloudActive;
                    MainList.Instance.MainObject._safeEntry.synchronizeFreq = CloudSynchronizationRate;
                    // Restarted after the values are stored, so the restart sees the new switch
                    // and rate.
                    MainModel.Instance.RestartCloudTimer();
                    WPFMessageBox.Show(Language.Instance.CloudManager_Save, Language.Instance.CloudManager_SaveLong);
                });
            }
        }

        /// <summary>
        /// Delete the Cloud User
        /// </summary>
        public ICommand DeleteCloudUser
        {
            get
            {
                return new DelegateCommand((param) => {

                    // Nothing happens unless the user answers Yes.
                    WPFMessageBoxResult deleteAnswer = WPFMessageBox.Show(
                        Language.Instance.CloudManagerForm_AskCloudDelete, Language.Instance.CloudManagerForm_AskCloudDeleteLong,
                        WPFMessageBoxButtons.YesNo);
                    if (deleteAnswer == WPFMessageBoxResult.Yes)
                    {

                        // Set on the UI thread before the delete is queued. Each of the three
                        // outcomes below clears it again.
                        MainModel.Instance.ActiveSync = true;
                        // Cloud-Thread
                        System.Threading.ThreadPool.QueueUserWorkItem((object o) =>
                        {
                            // Uses the stored username and password, not the form's CloudUsername,
                            // so an unsaved edit in the form does not change which account is
                            // deleted.
                            Cloud.CloudManager cloud = new Cloud.CloudManager(MainList.Instance.MainObject._userEntry.username, MainList.Instance.MainObject._userEntry.password);
                            KeyDepotRestInterface.CoreClasses.UserStatus deleteStatus = cloud.DeleteUser();
                            // A failed delete splits on the error code; only 404 keeps the local
                            // cloud settings.
                            if (deleteStatus.success == false)
                            {
                                if (deleteStatus.error.errorcode == 404)
                                {
                                    // This code runs on a pool thread, so the WPF dialog and the
                                    // flag reset are posted to the application dispatcher.
                                    System.Windows.Application.Current.Dispatcher.BeginInvoke(
                                        new System.Threading.ThreadStart(
                                      () =>
                                      {
                                          WPFMessageBox.Show(Language.Instance.ErrorServerNotAvailable, Language.Instance.ErrorCloudDeleteError);
                                          MainModel.Instance.ActiveSync = false;
                                      }));
                                }
                                else
                                {
                                    // Any failure other than 404 clears the local cloud account
                                    // and turns sync off just as success does, but without
                                    // restarting the timer.
                                    MainModel.Instance.ActiveSync = false;
                                    CloudUsername = "";
                                    CloudActive = false;
                                    CloudCreated = false;
                                    MainList.Instance.MainObject._userEntry.username = "";
                                    MainList.Instance.MainObject._safeEntry.cretedCloudUser = false;
                                    MainList.Instance.MainObject._safeEntry.synchronizeActive = false;
                                }
                            }
                            else
                            {
                                // Success clears the form and the stored account and turns sync
                                // off. The timer is then restarted before the busy flag is
                                // cleared.
                                CloudUsername = "";
                                CloudActive = false;
                                CloudCreated = false;
                                MainList.Instance.MainObject._userEntry.username = "";
                                MainList.Instance.MainObject._safeEntry.cretedCloudUser = false;
                                MainList.Instance.MainObject._safeEntry.synchronizeActive = false;
                                MainModel.Instance.RestartCloudTimer();
                                MainModel.Instance.ActiveSync = false;
                            }
                        });
                    }
                });
            }
        }

        /// <summary>
        /// Calles the CloudManager methode SynchronizeSafe to test the connection to the cloud
        /// </summary>
        public ICommand SettingsTest
        {
            get
            {
                // Tests the connection by running a real safe synchronization with the current
                // safe version.
                return new DelegateCommand((param) => {

                    // Set before the background test starts. Every outcome clears it on the UI
                    // thread.
                    MainModel.Instance.ActiveSync = true;
                    System.Threading.ThreadPool.QueueUserWorkItem((object o) =>
                    {
                        // Built from the stored credentials, not the form values, so the test uses
                        // what was last created or saved.
                        Cloud.CloudManager cloud = new Cloud.CloudManager(MainList.Instance.MainObject._userEntry.username, MainList.Instance.MainObject._userEntry.password);
                        // The returned status picks the outcome: 1 counts as success, 401 and 404
                        // are failures that switch sync off, and any other value only clears the
                        // busy flag.
                        int status = cloud.SynchronizeSafe(MainList.Instance.MainObject._safeEntry.version);
                        // Every branch posts its work to the dispatcher, because dialogs and bound
                        // properties are changed from this pool thread.
                        if (status == 1)
                        {
                            System.Windows.Application.Current.Dispatcher.BeginInvoke(
                            new System.Threading.ThreadStart(
                                      () =>
                                      {
                                          MainModel.Instance.ActiveSync = false;
                                          WPFMessageBox.Show(Language.Instance.Operation_Success, Language.Instance.CloudManagerForm_CloudSettingsCorrectly);
                                      }));
                        }
                        else if (status == 401)
                        {
                            // 401 is reported as invalid cloud credentials.
                            System.Windows.Application.Current.Dispatcher.BeginInvoke(
                            new System.Threading.ThreadStart(
                                      () =>
                                      {
                                          MainModel.Instance.ActiveSync = false;
                                          // Sync is switched off both in storage and in the form,
                                          // so it stays off until the user re-enables it and
                                          // saves.
                                          MainList.Instance.MainObject._safeEntry.synchronizeActive = false;
                                          CloudActive = false;
                                          WPFMessageBox.Show(Language.Instance.InvalidCloudCredentials, Language.Instance.InvalidCloudCredentialsLong);
                                      }));
                        }
                        else if (status == 404)
                        {
                            // 404 is reported as server not available. As with 401, sync is
                            // switched off in storage and in the form.
                            System.Windows.Application.Current.Dispatcher.BeginInvoke(
                            new System.Threading.ThreadStart(
                                      () =>
                                      {
                                          MainModel.Instance.ActiveSync = false;
                                          MainList.Instance.MainObject._safeEntry.synchronizeActive = false;
                                          CloudActive = false;
                                          WPFMessageBox.Show(Language.Instance.ErrorServerNotAvailable, Language.Instance.ErrorServerNotAvailable);
                                      }));
                        }
                        else
                        {
                            // Any other status shows no message and only clears the busy flag;
                            // sync settings are left unchanged.
                            System.Windows.Application.Current.Dispatcher.BeginInvoke(
                            new System.Threading.ThreadStart(() => MainModel.Instance.ActiveSync = false));
                        }
                    });
                });
            }
        }
        #endregion Commands
    }
}
