using AbCommons.Enums;
using AbGui;
using AbGui.FormSwitcher;
using AbSettings;
using KeyDepot.Controls.Forms;
using KeyDepot.CoreClasses;
using KeyDepot.CustomDialog;
using KeyDepot.Utils;
using KeyDepot.ViewModel;
using Metsys.Bson;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Security;
using System.Xml.Serialization;

namespace KeyDepot.Model
{
    /// <summary>
    /// Holds the in-memory safe; every mutating method flags a pending sync change.
    /// </summary>
    public class MainList: ViewModelBase
    {
        private static MainList _instance; 
        private static readonly object _instanceLock = new object();
        private readonly object _fileLock = new object();
        private string _activeSafeName;

        /// <summary>
        /// The one MainList; the first read creates it.
        /// </summary>
        public static MainList Instance
        {
            get
            {
                lock (_instanceLock)
                {
                    if (_instance == null)
                    {
                        new MainList();
                    }
                }
                return _instance; 
            }
        }

        /// <summary>
        /// The first instance created becomes Instance; later instances get their own MainObject
        /// but never replace it.
        /// </summary>
        public MainList()
        {
            if (_instance == null)
            {
                _instance = this; 
            }

            MainObject = new MainObject(); 
        }

        public MainObject MainObject { get; set; }

        public SecureString SafePassword { get; set; }

        /// <summary>
        /// Name of the open safe without the ".akd" extension (a given extension is dropped): the
        /// file is SafeFolderPath + name + ".akd", its backups lie in BackupFolderPath + name.
        /// </summary>
        public string ActiveSafeName
        {
            get { return _activeSafeName; }
            set
            {
                if (value != null && value.EndsWith(SafeFileExtension))
                {
                    value = value.Substring(0, value.Length - SafeFileExtension.Length);
                }
                _activeSafeName = value;
            }
        }

        public const string SafeFileExtension = ".akd";

        public string SafeFolderPath
        {
            get { return G.Sk.GetValue("SafeFolderPath", G.GetAppDataPath() + "\\Safe\\"); }
        }

        public string BackupFolderPath
        {
            get { return G.Sk.GetValue("BackupFolderPath", G.GetAppDataPath() + "\\Backup\\"); }
        }

        /// <summary>
        /// Decrypts the active safe's file with SafePassword into a temporary XML file, reads
        /// MainObject from it and deletes it. False on a wrong password or a bad or empty file;
        /// then SafePassword is cleared, so no close path saves over the file it could not read.
        /// </summary>
        public bool LoadPasswordSafe()
        {
            lock (_fileLock)
            {
                string folder = SafeFolderPath;
                string tempFile = folder + ActiveSafeName + ".tmp";
                bool loaded = false;
                try
                {
                    if (FileEncryption.DecryptFile(folder + ActiveSafeName + SafeFileExtension, tempFile, SafePassword))
                    {
                        using (StreamReader reader = new StreamReader(tempFile))
                        {
                            MainObject safe = new XmlSerializer(typeof(MainObject)).Deserialize(reader) as MainObject;
                            if (safe != null)
                            {
                                MainObject = safe;
                                loaded = true;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    G.log("LoadPasswordSafe: Can´t read the safe " + ActiveSafeName + ". Error:" + ex.GetBaseException());
                }
                finally
                {
                    File.Delete(tempFile);
                }

                if (!loaded)
                {
                    SafePassword = null;
                }
                return loaded;
            }
        }

        /// <summary>
        /// Writes MainObject encrypted with SafePassword to the active safe's file; with
        /// createBackup also keeps the daily backup zip and removes the oldest one past the limit.
        /// </summary>
        public bool SaveGlobalSafe(bool createBackup)
        {
            lock (_fileLock)
            {
                string folder = SafeFolderPath;
                string tempFile = folder + ActiveSafeName + ".tmp";
                bool saved;
                Directory.CreateDirectory(folder);
                try
                {
                    using (StreamWriter writer = new StreamWriter(tempFile))
                    {
                        new XmlSerializer(typeof(MainObject)).Serialize(writer, MainObject);
                    }
                    saved = FileEncryption.EncryptFile(tempFile, folder + ActiveSafeName + SafeFileExtension, SafePassword);
                }
                finally
                {
                    File.Delete(tempFile);
                }

                if (saved && createBackup)
                {
                    string backupFolder = BackupFolderPath + ActiveSafeName;
                    Directory.CreateDirectory(backupFolder);
                    FileBackupManager backupManager = new FileBackupManager(folder, backupFolder, ActiveSafeName + SafeFileExtension);
                    backupManager.CreateBackup();
                    backupManager.DeleteOldestBackup();
                }
                return saved;
            }
        }

        public ObservableCollection<CategoryEntry> GetCategoryList()
        {
            return MainObject._categoryEntries;
        }

        /// <summary>
        /// Replaces the stored entry whose id matches the entry form's current PasswordEntry; if
        /// none matches, only the user entry changes.
        /// </summary>
        public void UpdateUser(UserEntry userEntry)
        { 
            MainObject._userEntry = userEntry;

            int index = MainObject._passwordEntries.FindIndex(x => x.password_id == PasswordEntryView.DataContext<PasswordEntryFormViewModel>().PasswordEntry.password_id);

            if (index != -1)
            {
                MainObject._passwordEntries[index] = PasswordEntryView.DataContext<PasswordEntryFormViewModel>().PasswordEntry;
            }

            SecuSaverSync.SetHasChange();
        }

        public ObservableCollection<PasswordEntry> GetPasswordList()
        {
            return MainObject._passwordEntries; 
        }

        public UserEntry GetUserEntry()
        {
            return MainObject._userEntry;
        }

        #region password
        public void AddPasswordEntry(PasswordEntry newPasswordEntry)
        {
            MainObject._passwordEntries.Add(newPasswordEntry);

            SecuSaverSync.SetHasChange();
        }

        public void DeletePasswordEntry(PasswordEntry deletePasswordEntry)
        {
            // When no id matches, storedEntry is null and Remove simply returns false, yet a change is
            // still flagged.
            PasswordEntry storedEntry = MainObject._passwordEntries.FirstOrDefault<PasswordEntry>(s => s.password_id == deletePasswordEntry.password_id);
            MainObject._passwordEntries.Remove(storedEntry);

            SecuSaverSync.SetHasChange();
        }

        public void SwapPasswordEntries(PasswordEntry editedPasswordEntry)
        {
            // FindIndex returns -1 for an unknown id, so the assignment below throws instead of
            // appending.
            int index = MainObject._passwordEntries.FindIndex(x => x.password_id == editedPasswordEntry.password_id);
            MainObject._passwordEntries[index] = editedPasswordEntry;

            SecuSaverSync.SetHasChange();
        }
        #endregion

        #region category
        public void AddCategoryEntry(CategoryEntry newCategoryEntry)
        {
            MainObject._categoryEntries.Add(newCategoryEntry);

            SecuSaverSync.SetHasChange();
       }

        public void DeleteCategoryEntry(CategoryEntry deleteCategoryEntry)
        {
            CategoryEntry storedEntry = MainObject._categoryEntries.FirstOrDefault<CategoryEntry>(s => s.category_id == deleteCategoryEntry.category_id);
            MainObject._categoryEntries.Remove(storedEntry);

            SecuSaverSync.SetHasChange();
        }

        public void SwapCategoryEntries(CategoryEntry editedCategoryEntry)
        {
            int index = MainObject._categoryEntries.FindIndex(x => x.category_id == editedCategoryEntry.category_id);
            MainObject._categoryEntries[index] = editedCategoryEntry;

            SecuSaverSync.SetHasChange();
        }



        #endregion
    }

    public static class ObservableCollectionExtensions
    {
        /// <summary>
        /// Index of the first item that matches, or -1.
        /// </summary>
        public static int FindIndex<T>(this ObservableCollection<T> collection, Func<T, bool> match)
        {
            for (int i = 0; i < collection.Count; i++)
            {
                if (match(collection[i]))
                {
                    return i;
                }
            }
            return -1;
        }
    }
}
