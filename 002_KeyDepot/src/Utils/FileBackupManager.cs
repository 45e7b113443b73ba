/*
 * Keeps dated, password-protected zip copies of one safe file in a backup folder, trims that
 * folder by deleting its oldest file, and extracts a chosen archive back over the safe folder.
 * CreateBackup and DeleteOldestBackup queue their work on the thread pool and return at once, so
 * callers learn neither when they finish nor whether they failed; errors reach only the log. Both
 * use the path fields set by the three-argument constructor. The restore methods read their
 * folders from settings instead, and share the zip password field with CreateBackup.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;
using Ionic.Zip;
using System.Threading;

namespace KeyDepot.Utils
{
    class FileBackupManager
    {
        private String _safeFolder;
        private string _backupFolder;
        private string _safeFileName;
        /// <summary>
        /// DeleteOldestBackup removes one file per call, so with 12 files and a limit of 10 one
        /// call leaves 11.
        /// </summary>
        private int _maxBackups = 10;
        /// <summary>
        /// Set on every archive CreateBackup writes and on every archive the restore methods read,
        /// so archives written with another value fail to extract and the restore methods then
        /// return false.
        /// </summary>
        private String _zipPassword = "ZIP_PASSWORD_PLACEHOLDER";

        /// <summary>
        /// The paths are concatenated without adding a separator, so safeFolder must end with one;
        /// for example "C:\Safe\" plus "vault.db" gives the file to back up.
        /// </summary>
        public FileBackupManager(string safeFolder, string backupFolder, string safeFileName)
        {
            this._safeFolder = safeFolder;
            this._backupFolder = backupFolder;
            this._safeFileName = safeFileName;
        }

        /// <summary>
        /// Leaves all path fields null; the restore methods don't use them.
        /// </summary>
        public FileBackupManager()
        {
        }

        public void CreateBackup()
        {
            ThreadPool.QueueUserWorkItem(_ =>
            {
                try
                {
                    // FILETIME ticks grow with time and become the archive's name suffix, e.g.
                    // "vault.db" is saved as "vault.<ticks>.zip".
                    long now = DateTime.Now.ToFileTime();

                    DirectoryInfo backupDirInfo = new DirectoryInfo(_backupFolder + Path.DirectorySeparatorChar);
                    FileInfo[] backupFileInfos = backupDirInfo.GetFiles("*.zip");
                    FileInfo newestBackupFileInfo = null;
                    // Linear scan keeps the .zip with the latest creation time; on a tie the first
                    // file seen stays.
                    foreach (FileInfo fi in backupFileInfos)
                    {
                        if (newestBackupFileInfo == null)
                        {
                            newestBackupFileInfo = fi;
                        }
                        else if (fi.CreationTime > newestBackupFileInfo.CreationTime)
                        {
                            newestBackupFileInfo = fi;
                        }
                    }

                    // compare the date of the newest backup-file
                    if (newestBackupFileInfo != null && newestBackupFileInfo.CreationTime.Date != DateTime.Now.Date)
                    {
                        // Allows at most one backup per local calendar day: a newest archive
                        // created yesterday at 23:50 leads to a new one today, one created today
                        // at 08:00 means nothing is written.
                        using (ZipFile zip = new ZipFile())
                        {
                            zip.Password = _zipPassword;
                            // The empty in-archive directory puts the safe file at the archive
                            // root, so ExtractAll later writes it straight into the safe folder.
                            zip.AddFile(_safeFolder + _safeFileName, "");
                            zip.Save(_backupFolder + Path.DirectorySeparatorChar + Path.GetFileNameWithoutExtension(_safeFileName) + "." + now + ".zip");
                        }
                    }
                    else if (newestBackupFileInfo == null)
                    {
                        // There is no backup yet, so create one
                        using (ZipFile zip = new ZipFile())
                        {
                            zip.Password = _zipPassword;
                            zip.AddFile(_safeFolder + _safeFileName, "");
                            zip.Save(_backupFolder + Path.DirectorySeparatorChar + Path.GetFileNameWithoutExtension(_safeFileName) + "." + now + ".zip");
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Catching here keeps an exception on the pool thread from ending the process;
                    // the caller gets no signal.
                    AbSettings.G.log("Can´t create a new Backup: " + ex.GetBaseException());
                }
            });
        }

        public void DeleteOldestBackup()
        {
            ThreadPool.QueueUserWorkItem(_ =>
            {
                try
                {
                    DirectoryInfo backupDirInfo = new DirectoryInfo(_backupFolder);
                    // GetFiles() without a pattern counts every file in the folder, zip or not,
                    // against _maxBackups.
                    int backups = backupDirInfo.GetFiles().Count();
                    // if backups more then reqired, delete the oldest file
                    if (backups > _maxBackups)
                    {
                        FileInfo oldestBackupFileInfo = null;
                        // Keeps the file with the earliest creation time; on a tie the first file
                        // seen stays.
                        foreach (FileInfo fi in backupDirInfo.GetFiles())
                        {
                            if (oldestBackupFileInfo == null)
                            {
                                oldestBackupFileInfo = fi;
                            }
                            else if (fi.CreationTime < oldestBackupFileInfo.CreationTime)
                            {
                                oldestBackupFileInfo = fi;
                            }
                        }

                        if (oldestBackupFileInfo != null)
                        {
                            String filePath = oldestBackupFileInfo.Directory + @"\" + oldestBackupFileInfo.Name;
                            File.Delete(filePath);
                        }
                    }
                }
                catch (Exception ex)
                {
                    AbSettings.G.log("Can´t delete the oldest Backup: " + ex.GetBaseException());
                }
            });
        }

        /// <summary>
        /// backupFile is a name under the active safe's subfolder of the configured backup folder,
        /// e.g. "...\Backup\" plus "Work" plus "\work.123.zip". An empty name returns false without
        /// touching the disk.
        /// </summary>
        public bool RestoreBackup(String backupFile)
        {
            if (backupFile.Length == 0)
            {
                return false;
            }

            // Both paths come from settings with app-data defaults, not from the fields set by the
            // constructor.
            string backupFolder = AbSettings.G.Sk.GetValue("BackupFolderPath",
                                    AbSettings.G.GetAppDataPath() + "\\Backup\\");
            String safeFolder = AbSettings.G.Sk.GetValue("SafeFolderPath", AbSettings.G.GetAppDataPath() + "\\Safe\\");

            // unzip backup-file and save in the location of the current safe; the current safe is
            // replaced only once its backup has been extracted
            try
            {
                string absolutePath = backupFolder + KeyDepot.Model.MainList.Instance.ActiveSafeName + Path.DirectorySeparatorChar + backupFile;
                using (ZipFile zip = Ionic.Zip.ZipFile.Read(absolutePath))
                {
                    zip.Password = _zipPassword;
                    // Overwrites the current safe file with the archived copy without asking; any
                    // read, password or extraction error is logged and returns false.
                    zip.ExtractAll(safeFolder, ExtractExistingFileAction.OverwriteSilently);
                }
            }
            catch (Exception ex)
            {
                AbSettings.G.log("Restore Backup: Can´t uncompress the backup-file. Error:" + ex.GetBaseException());
                return false;
            }

            return true;
        }

        /// <summary>
        /// Same as RestoreBackup, except that backupFile is opened as a full path exactly as
        /// passed.
        /// </summary>
        public bool RestoreBackupFromSelectedFile(String backupFile)
        {
            if (backupFile.Length == 0)
            {
                return false;
            }

            string backupFolder = AbSettings.G.Sk.GetValue("BackupFolderPath", AbSettings.G.GetAppDataPath() + "\\Backup\\");
            String safeFolder = AbSettings.G.Sk.GetValue("SafeFolderPath", AbSettings.G.GetAppDataPath() + "\\Safe\\");

            // unzip backup-file and save in the location of the current safe
            try
            {
                using (ZipFile zip = Ionic.Zip.ZipFile.Read(backupFile))
                {
                    zip.Password = _zipPassword;
                    zip.ExtractAll(safeFolder, ExtractExistingFileAction.OverwriteSilently);
                }
            }
            catch (Exception ex)
            {
                AbSettings.G.log("Restore Backup: Can´t uncompress the backup-file. Error:" + ex.GetBaseException());
                return false;
            }

            return true;
        }
    }
}
