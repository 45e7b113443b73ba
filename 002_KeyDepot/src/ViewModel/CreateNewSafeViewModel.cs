/*
 * Creates a new safe. CreateNewSafe resets the shared MainList state to a fresh MainObject and
 * fills its user and safe entries from SafeName, CloudUsername and the given password. If a cloud
 * username is set, it registers the account on the server through KeyDepotClient. It then saves
 * the safe locally and records its file name on the login screen. Results come back as an int code
 * rather than an exception, with ProvisioningResponse naming some values. The boolean flags and
 * PasswordScore raise change notifications for the form, while SafeName and CloudUsername are
 * plain properties read when CreateNewSafe runs.
 */
using System;
using System.Security;
using AbSettings;
using KeyDepot.CoreClasses;
using KeyDepot.Model;
using KeyDepot.Utils;
using Metsys.Bson;
using KeyDepotRestInterface;
using KeyDepotRestInterface.CoreClasses;


namespace KeyDepot.ViewModel
{
    class CreateNewSafeViewModel : ViewModelBase
    {
        /// <summary>
        /// Holds the first instance only; later constructions leave it unchanged until Clear sets
        /// it to null.
        /// </summary>
        private static CreateNewSafeViewModel _instance;

        /// <summary>
        /// Failure codes of CreateNewSafe: 0 for missing input, else the server's error code.
        /// </summary>
        public enum ProvisioningResponse
        {
            MissingInformation = 0,
            UsernameAlreadyExists = 402,
            NoInternetConnection = 404
        }
        private bool _notValidSafeName = false;
        private bool _safeNameAlreadyExists = false;
        private bool _notValidSafePassword = false;
        private bool _notValidUsername = false;
        private bool _usernameAlreadyExists = false;
        private PasswordStrengthMeter.PasswordScore _passwordScore;
        private bool _safePasswordEqual;

        public PasswordStrengthMeter.PasswordScore PasswordScore
        {
            get { return _passwordScore; }
            set
            {
                _passwordScore = value;
                InvokePropertyChanged("PasswordScore");
                InvokePropertyChanged("ScoreInt");
            }
        }

        public int ScoreInt
        {
            get {
                // Subtracts the score's numeric value from 5, so an enum value of 1 gives 4 and 5
                // gives 0.
                return (5-(int)_passwordScore);
            }
        }

        public bool SafePasswordEqual
        {
            get { return _safePasswordEqual; }
            set
            {
                _safePasswordEqual = value;
                InvokePropertyChanged("SafePasswordEqual");
            }
        }

        public static CreateNewSafeViewModel Instance
        {
            get
            {
                return _instance;
            }
        }

        /// <summary>
        /// Raises no change notification; the view must write it before CreateNewSafe reads it.
        /// </summary>
        public string SafeName
        {
            get; 
            set;
        }


        public string CloudUsername { get; set; }

        public bool NotValidSafeName
        {
            get { return _notValidSafeName; }
            set { _notValidSafeName = value;
            InvokePropertyChanged("NotValidSafeName"); }
        }

        public bool SafeNameAlreadyExists
        {
            get { return _safeNameAlreadyExists; }
            set { _safeNameAlreadyExists = value;
            InvokePropertyChanged("SafeNameAlreadyExists"); }
        }

        public bool NotValidSafePassword
        {
            get { return _notValidSafePassword; }
            set { _notValidSafePassword = value;
            InvokePropertyChanged("NotValidSafePassword"); }
        }

        public bool NotValidUsername
        {
            get { return _notValidUsername; }
            set { _notValidUsername = value;
            InvokePropertyChanged("NotValidUsername"); }
        }

        public bool UsernameAlreadyExists
        {
            get { return _usernameAlreadyExists; }
            set { _usernameAlreadyExists = value;
            InvokePropertyChanged("UsernameAlreadyExists"); }
        }
        /// <summary>
        /// Registers itself only when no instance is held, so Instance may still point to an older
        /// view model than this one.
        /// </summary>
        public CreateNewSafeViewModel()
        {
            if (_instance == null)
                _instance = this;
            
        }

        public static double DateTimeToUnixTimestamp(DateTime dateTime)
        {
            // Both sides in UTC, so a local DateTime.Now gives seconds since 1970 in any season.
            System.TimeSpan diff = dateTime.ToUniversalTime() - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            // Example: 1970-01-01 00:01:30 UTC gives 90, and fractions of a second are kept in the
            // double.
            return diff.TotalSeconds;    
        }

        /// <summary>
        /// Returns 1 on success and 0 when the password or name is empty. When the cloud account
        /// fails it returns the server's error code, or 400 on an exception or a failed save.
        /// SafeName must not be null.
        /// </summary>
        public int CreateNewSafe(SecureString safePassword)
        {
            if (safePassword.Length > 0 && SafeName.Length > 0)
            {
                // A new safe starts empty, not with the last created or imported one.
                MainList.Instance.MainObject = new MainObject();
                // From here on the global state holds the new safe, even if a later step returns
                // an error code.
                MainList.Instance.SafePassword = safePassword;
                MainList.Instance.ActiveSafeName = SafeName;
                MainList.Instance.MainObject._userEntry.user_id = ObjectId.NewObjectId();
                // The cloud username is stored in lower case; an empty string passes this check
                // but skips the server step below.
                if(CloudUsername != null)
                    MainList.Instance.MainObject._userEntry.username = CloudUsername.ToLower();
                MainList.Instance.MainObject._userEntry.salt = SecurityUtil.GetSalt(6);
                // The safe password itself is not stored: the user entry keeps its HMAC-SHA256
                // hash under a fresh salt from SecurityUtil.GetSalt(6), and the same hash and salt
                // are sent to the server.
                MainList.Instance.MainObject._userEntry.password = SecurityUtil.HashItWithHMACSHA256(safePassword.SecureStringToString(), MainList.Instance.MainObject._userEntry.salt);
                // Creation time in Unix seconds, taken from DateTimeToUnixTimestamp.
                MainList.Instance.MainObject._userEntry.createTS = DateTimeToUnixTimestamp(DateTime.Now);
                MainList.Instance.MainObject._safeEntry.safe_id = ObjectId.NewObjectId();
                MainList.Instance.MainObject._safeEntry.safeName = SafeName;
                // Every new safe starts at version 1, and that version is also sent to the server.
                MainList.Instance.MainObject._safeEntry.version = 1;
                if (!string.IsNullOrEmpty(CloudUsername))
                {
                    KeyDepotClient client = new KeyDepotClient();
                    // The REST layer has its own UserEntry and SafeEntry types, so the fields are
                    // copied across one by one.
                    KeyDepotRestInterface.CoreClasses.UserEntry user = new KeyDepotRestInterface.CoreClasses.UserEntry();
                    user.user_id = MainList.Instance.MainObject._userEntry.user_id;
                    user.username = MainList.Instance.MainObject._userEntry.username;
                    user.password = MainList.Instance.MainObject._userEntry.password;
                    user.salt = MainList.Instance.MainObject._userEntry.salt;
                    KeyDepotRestInterface.CoreClasses.SafeEntry safe = new KeyDepotRestInterface.CoreClasses.SafeEntry();
                    safe.safe_id = MainList.Instance.MainObject._safeEntry.safe_id;
                    safe.safeName = MainList.Instance.MainObject._safeEntry.safeName;
                    safe.version = MainList.Instance.MainObject._safeEntry.version;
                    try
                    {
                        UserStatus status = client.CreateUser(user, safe);
                        if (!status.success)
                        {
                            G.log("Can´t create the User on the Server. ErrorCode:" + status.error.errorcode + " ErroMessages:" + status.error.errormsg);
                            // The server's code is passed through, for example 402 for a taken
                            // username as in ProvisioningResponse, and the safe is not saved
                            // locally.
                            return status.error.errorcode;
                        }
                           
                        // The sync flags are set only after the server accepted the user, so a
                        // local-only safe keeps the values MainObject starts with.
                        MainList.Instance.MainObject._safeEntry.cretedCloudUser = true;
                        MainList.Instance.MainObject._safeEntry.synchronizeActive = true;
                        MainList.Instance.MainObject._safeEntry.synchronizeFreq = 2;
                    }
                    catch (Exception)
                    {
                        // Any exception from the client returns 400 without being logged.
                        return 400;
                    }

                }

                // A failure while saving locally returns 400, as an exception does above.
                try
                {
                    if (!MainList.Instance.SaveGlobalSafe(false))
                    {
                        return 400;
                    }
                }
                catch (Exception ex)
                {

                    G.log("Can´t create the Safe.Error:" + ex.GetBaseException());
                    return 400;
                }
                
                // The login screen remembers the safe by its file name, SafeName plus the .akd
                // extension.
                LoginScreenViewModel.Instance.LastActiveSafeName = SafeName + ".akd";
                return 1;
            }

            return (int)ProvisioningResponse.MissingInformation;
        }

        public void Clear()
        {
            // Only releases the static reference; the next view model constructed becomes
            // Instance.
            _instance = null;
        }
    }
}
