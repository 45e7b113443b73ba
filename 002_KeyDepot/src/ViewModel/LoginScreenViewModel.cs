/*
 * Backs the login window: it lists the safe files found in the configured safe folder and exposes
 * commands that open a local safe, log in to a cloud safe, delete a safe, show the manual and
 * import safes from other formats. The constructor registers the object in the static Instance and
 * fills SafeNames. UpdateSafeNames is called again after each change to the folder, so the list
 * and EmptySafeName stay in step. Both logins do their slow work on a thread-pool thread, hand
 * window and message-box work back to the UI dispatcher, and fill the shared MainList.Instance
 * with password and safe name before the main window opens.
 */
#region

using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Security;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using AbGui.Commands;
using AbSettings;
using AbSettingsKeeper;
using AbSettingsKeeper.Managers;
using KeyDepot.Cloud;
using KeyDepot.Controls.Request;
using KeyDepot.Controls.Windows;
using KeyDepot.CustomDialog;
using KeyDepot.Importer;
using KeyDepot.Model;
using KeyDepot.Utils;
using Microsoft.Win32;

#endregion

namespace KeyDepot.ViewModel
{
	/// <summary>
	/// View model for the login screen; other code reaches the live object through the static
	/// Instance rather than through the window's DataContext.
	/// </summary>
	internal class LoginScreenViewModel : ViewModelBase
	{
		/// <summary>
		/// Holds file names with their extension (fi.Name), for example "Home.akd", so a selected
		/// entry can be joined straight onto the safe folder to build the file path.
		/// </summary>
		private ObservableCollection<string> _safeNames = new ObservableCollection<string>();
		private bool _activeLogin;
		/// <summary>
		/// Compared exactly with FileInfo.Extension, so a file ending in ".AKD" is not listed.
		/// </summary>
		private string _fileExtension = ".akd";
		private string _lastActiveSafeName = "";
		/// <summary>
		/// True while no safe is listed; UpdateSafeNames recomputes it on every refresh.
		/// </summary>
		private bool _emptySafeName;

		public ObservableCollection<string> SafeNames
		{
			get { return _safeNames; }
			set
			{
				_safeNames = value;
				InvokePropertyChanged("SafeNames");
			}
		}

		/// <summary>
		/// Holds the selected entry of SafeNames, a file name with extension; it raises no change
		/// notification.
		/// </summary>
		public string ActiveSafeName { get; set; }

		public string CloudUsername { get; set; }

		public bool ActiveLogin
		{
			get { return _activeLogin; }
			set
			{
				_activeLogin = value;
				InvokePropertyChanged("ActiveLogin");
			}
		}

		/// <summary>
		/// The same SecureString object is handed to MainList.Instance by both login commands; it
		/// is not copied.
		/// </summary>
		public SecureString SafePassword { get; set; }

		public string LastActiveSafeName
		{
			get { return _lastActiveSafeName; }
			set
			{
				_lastActiveSafeName = value;
				InvokePropertyChanged("LastActiveSafeName");
			}
		}

		/// <summary>
		/// Set by every constructor, so it points at the most recently created view model;
		/// StartToImport refreshes the list through it.
		/// </summary>
		public static LoginScreenViewModel Instance { get; set; }
		

		public bool EmptySafeName
		{
			get { return _emptySafeName; }
			set { _emptySafeName = value; InvokePropertyChanged("EmptySafeName"); }
		}

		/// <summary>
		/// Order matters: Instance is set first so code called during construction can reach this
		/// object, then the list is filled, then the last used safe name is read from settings.
		/// </summary>
		public LoginScreenViewModel()
		{
			Instance = this;
			UpdateSafeNames(); // Fill the Combobox with present SafeNames
			// A null entry means no login has been stored yet, and LastActiveSafeName then keeps
			// its initial empty string.
			if (G.Sk.GetEntry("LastActiveSafeName") != null)
			{
				SettingEntry entry = G.Sk.GetEntry("LastActiveSafeName");
				LastActiveSafeName = entry.Value;
			}
			if (SafeNames.Count == 0) //If we have nothing to show, disable the login area
			{
				EmptySafeName = true;
			}
		}

		/// <summary>
		/// Rebuilds SafeNames from the disk. The folder comes from the SafeFolderPath setting, or
		/// AppData\Safe\ by default. If the folder is missing it is created, which leaves the list
		/// empty. If creation throws an IOException, the setting is reset to the default and the
		/// method calls itself to scan that folder instead.
		/// </summary>
		public void UpdateSafeNames()
		{
			// Clear the items
			SafeNames.Clear();

			// Search in the Safe directory and find every *.akd File with his name in the combobox
			var dirInfo = new DirectoryInfo(G.Sk.GetValue("SafeFolderPath", G.GetAppDataPath() + "\\Safe\\"));
			// GetFiles without a pattern lists only the top level of the folder; subfolders are
			// not searched.
			if (dirInfo.Exists)
				foreach (FileInfo fi in dirInfo.GetFiles())
				{
					if (fi.Extension == _fileExtension)
					{
						SafeNames.Add(fi.Name);
					}
					//Clean up old Emergency-Exits
					if (fi.Extension == ".pdf")
					{
						// Every .pdf in the safe folder is deleted on each refresh, including one
						// the user placed there.
						fi.Delete();
					}
				}
			else //If it not exists try to create it
			{
				try
				{
					Directory.CreateDirectory(G.Sk.GetValue("SafeFolderPath", G.GetAppDataPath() + "\\Safe\\"));
				}
				catch (IOException e)
				{
					G.log("Found illegal Path on the current system and can´t create the path on the system. Error:" + e.GetBaseException());
					WPFMessageBox.Show(Language.Instance.Login_IllegalPath,
											Language.Instance.Login_IllegalPathLong);
					// The setting is reset before the recursive call, so the retry works on the
					// default path rather than the same failing one.
					G.Sk.SetEntry("SafeFolderPath", G.GetAppDataPath() + "\\Safe\\"); // Reset to the standard
					UpdateSafeNames();
				}
			}

			// Keeps the login area state in step with the list; for example, deleting the last
			// safe through RemoveSafe ends here with EmptySafeName true.
			if (SafeNames.Count > 0)
			{
				EmptySafeName = false;
			}
			else
			{
				EmptySafeName = true;
			}
		}

		/// <summary>
		/// Appends without checking the disk or duplicates and leaves EmptySafeName unchanged; the
		/// next UpdateSafeNames replaces the list with the folder contents.
		/// </summary>
		public void AddSafeName(string newSafeName)
		{
			SafeNames.Add(newSafeName);
		}

		#region ICommands

		/// <summary>
		/// Each read of the property builds a new DelegateCommand. The language id "de" selects the
		/// German manual and every other id the English one; the file is opened through the shell
		/// with its associated program.
		/// </summary>
		public ICommand ManualCmd
		{
			get
			{
				return new DelegateCommand(param =>
				{
					string language = G.Language.LanguageId;
					try
					{

						string manualPath = null;
						if (language == "de")
						{
							manualPath = String.Format("{0}\\{1}\\{2}", AppDomain.CurrentDomain.BaseDirectory, "Manual", G.S.ManualName_de);
						}
						else
						{
							manualPath = String.Format("{0}\\{1}\\{2}", AppDomain.CurrentDomain.BaseDirectory, "Manual", G.S.ManualName_en);
						}
						System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(manualPath) { UseShellExecute = true });
					}
					catch (Exception)
					{
						// Any failure to start the viewer, such as a missing file or no associated
						// program, is only logged; the user sees no message.
						G.log("Can´t fint the Manual");
					}
				});
			}
		}

		/// <summary>
		/// Checks run on the UI thread in order: selection, password, file existence. Only then
		/// does ActiveLogin become true and the password and name go to MainList.
		/// LastActiveSafeName is stored before loading, so it is kept even if the password later
		/// proves wrong.
		/// </summary>
		public ICommand LoginCmd
		{
			get
			{
				return new DelegateCommand(param =>
				{
					if (string.IsNullOrEmpty(ActiveSafeName))
					{
						WPFMessageBox.Show(Language.Instance.NoSelectedSafe, Language.Instance.NoSelectedSafeLong,
													WPFMessageBoxImage.Alert);
						return;
					}
					if (SafePassword == null || SafePassword.Length == 0)
					{
						WPFMessageBox.Show(Language.Instance.NoEnteredPassword, Language.Instance.NoEnteredPasswordLong,
													WPFMessageBoxImage.Alert);
						return;
					}
					//Test safe existance
					string safeFolder = G.Sk.GetValue("SafeFolderPath", G.GetAppDataPath() + "\\Safe\\");
					// Read here on the UI thread and captured by the worker below for a possible
					// backup restore.
					string backupFolder = G.Sk.GetValue("BackupFolderPath", G.GetAppDataPath() + "\\Backup\\");
					if (safeFolder.Substring(0, safeFolder.Length - 1) != "\\")
					{
						safeFolder = safeFolder + Path.DirectorySeparatorChar;
					}
					if (
						!File.Exists(safeFolder + ActiveSafeName))
					{
						WPFMessageBox.Show(Language.Instance.FileNotFound,
													Language.Instance.SafeFileNotFound,
													WPFMessageBoxImage.Error);
						return;
					}
					ActiveLogin = true;
					MainList.Instance.SafePassword = SafePassword;
					MainList.Instance.ActiveSafeName = ActiveSafeName;
					G.Sk.SetEntry("LastActiveSafeName", ActiveSafeName);
					// Loading runs on a pool thread so the window stays responsive; every UI
					// change inside goes through Application.Current.Dispatcher.
					ThreadPool.QueueUserWorkItem(delegate
					{

						// Preparation in case the safe-file got corrupted
						FileInfo safeFileInfo = new FileInfo(safeFolder + ActiveSafeName);
						// A zero-length safe file counts as corrupted. Backups are searched in a
						// folder named after the safe without extension: "Home.akd" leads to
						// backupFolder + "\\Home", and only *.zip files there are considered.
						if (safeFileInfo.Length == 0)
						{
							G.log("Found a corrupted SafeFile. Starting to restore the last backup.");
							if (Directory.Exists(backupFolder + "\\" +
																	 Path.GetFileNameWithoutExtension(safeFolder + ActiveSafeName)))
							{
								DirectoryInfo dirInfo = new DirectoryInfo(backupFolder + "\\" +
																									Path.GetFileNameWithoutExtension(safeFolder + ActiveSafeName));
								FileInfo[] filesInfo = dirInfo.GetFiles("*.zip");
								FileInfo latestBackup = null;
								if (filesInfo.Any())
								{
									// Keeps the file with the later CreationTime; on equal times
									// the later file in the listing wins, because the comparison
									// is strict.
									latestBackup = filesInfo.Aggregate((x, c) => x.CreationTime > c.CreationTime ? x : c);
								}

								if (latestBackup != null)
								{
									G.log("Found a Backup that can automatically restore.");
									// Wait blocks the worker until the dispatcher has run the
									// delegate, so the notice is shown before the restore starts.
									Application.Current.Dispatcher.BeginInvoke(
											new ThreadStart(delegate
											{
												ActiveLogin = false;
												WPFMessageBox.Show(Language.Instance.BrokenSafe,
																						Language.Instance.AutomaticallyRestoreSafe,
																						WPFMessageBoxImage.Alert);
											})).Wait();
									FileBackupManager backupManager = new FileBackupManager();
									// RestoreBackup receives only the file name of the newest
									// backup, not its full path.
									backupManager.RestoreBackup(latestBackup.Name);
								}
								else
								{
									G.log("No Backup was found to automatically restore.");
								}
							}
						}

						// Runs whether or not a restore happened. It uses the password and safe
						// name set on MainList before the work was queued; false is reported as a
						// wrong password.
						if (MainList.Instance.LoadPasswordSafe())
						{
							Application.Current.Dispatcher.BeginInvoke(
											new ThreadStart(delegate
											{
												ActiveLogin = false;
												MainWindow main = new MainWindow();
												main.Show();
												LoginScreenWindow.Instance.Close();
											}));
						}
						else
						{
							Application.Current.Dispatcher.BeginInvoke(
											new ThreadStart(delegate
											{
												ActiveLogin = false;
												WPFMessageBox.Show(Language.Instance.WrongPasswordShort,
																						Language.Instance.WrongPassword,
																						WPFMessageBoxImage.Alert);
											}));
						}
					});
				});
			}
		}

		public ICommand OpenCloudCmd
		{
			get
			{
				return new DelegateCommand(param =>
				{
					// ShowDialog is modal, so the login window stays blocked until the cloud
					// window closes.
					new CloudLoginScreenWindow().ShowDialog();
				});
			}
		}

		/// <summary>
		/// Asks for confirmation, then deletes the selected safe file. The list is refreshed in
		/// both branches, so an entry whose file is already gone disappears too. The backup folder
		/// is not touched.
		/// </summary>
		public ICommand RemoveSafe
		{
			get
			{
				return new DelegateCommand(param =>
				{
					if (string.IsNullOrEmpty(ActiveSafeName))
					{
						WPFMessageBox.Show(Language.Instance.NoSelectedSafe, Language.Instance.NoSelectedSafeLong,
													WPFMessageBoxImage.Alert);
						return;
					}

					WPFMessageBoxResult result = WPFMessageBox.Show(Language.Instance.SettingsForm_AskSafeDeleteTitle,
																					Language.Instance.SettingsForm_AskSafeDelete,
																					WPFMessageBoxButtons.YesNo,
																					WPFMessageBoxImage.Information);

					if (result == WPFMessageBoxResult.Yes)
					{
						string safeFolder = G.Sk.GetValue("SafeFolderPath", G.GetAppDataPath() + "\\Safe\\");
						if (safeFolder.Substring(0, safeFolder.Length - 1) != "\\")
						{
							safeFolder = safeFolder + Path.DirectorySeparatorChar;
						}
						if (
							File.Exists(safeFolder + ActiveSafeName))
						{
							File.Delete(safeFolder + ActiveSafeName);
							UpdateSafeNames();
						}
						else
						{
							UpdateSafeNames();
						}
					}
				});
			}
		}

		/// <summary>
		/// Login against the cloud service. The worker fetches the user record and salt, builds a
		/// fresh MainObject from the server data, and hashes the password with that salt. It then
		/// synchronises, picks a local name that is not taken, and finally opens the main window
		/// and closes both login windows on the UI thread.
		/// </summary>
		public ICommand CloudLoginCmd
		{
			get
			{
				return new DelegateCommand(param =>
				{
					if (string.IsNullOrEmpty(CloudUsername))
					{
						WPFMessageBox.Show(Language.Instance.Operation_Fails, Language.Instance.NoCloudUserEntered,
													WPFMessageBoxImage.Alert);
						return;
					}
					if (SafePassword == null || SafePassword.Length == 0)
					{
						WPFMessageBox.Show(Language.Instance.NoEnteredPassword, Language.Instance.NoEnteredPasswordLong,
													WPFMessageBoxImage.Alert);
						return;
					}
					ActiveLogin = true;
					// Captured by the worker and set there before the success delegate is queued,
					// so the delegate sees the final value.
					bool messagesShow = false; // if a safe with the cloud name allready exits messages should not be showed, else mistakes might happen!

					ThreadPool.QueueUserWorkItem(delegate(object c)
					{
						try
						{
							MainList.Instance.SafePassword = SafePassword;
							KeyDepotRestInterface.KeyDepotClient client = new KeyDepotRestInterface.KeyDepotClient();
							// Trim removes surrounding spaces typed with the user name before it
							// is sent.
							KeyDepotRestInterface.CoreClasses.UserSalted userSalted = client.GetUserSalted(CloudUsername.Trim());
							if (userSalted.error != null) // Problems with the Cloud
							{
								if (userSalted.error.errorcode == 21) // Username wrong!
								{
									Application.Current.Dispatcher.BeginInvoke(
													new ThreadStart(delegate
													{
														WPFMessageBox.Show(Language.Instance.CloudUserDidNotExitsShort,
																								Language.Instance.CloudUserDidNotExits,
																								WPFMessageBoxImage.Alert);
														ActiveLogin = false;
													})); // If the caller thread is not the owner, the underlying program cant be called asyncron!
								}
								else if (userSalted.error.errorcode == 404) // No Internet
								{
									Application.Current.Dispatcher.BeginInvoke(
													new ThreadStart(delegate
													{
														WPFMessageBox.Show(Language.Instance.Operation_Fails,
																								Language.Instance.NoInternetConnection,
																								WPFMessageBoxImage.Error);
														ActiveLogin = false;
													}));

								}
								else // Something not working at all :)
								{
									Application.Current.Dispatcher.BeginInvoke(
													new ThreadStart(delegate
													{
														WPFMessageBox.Show(Language.Instance.WrongPasswordShort,
																								Language.Instance.WrongPassword,
																								WPFMessageBoxImage.Error);
														ActiveLogin = false;
													}));
								}
								// Any error code ends the login here after its message is queued;
								// none of the later steps run.
								return;
							}
							// The cloud safe starts empty, not with a safe created or imported before.
							MainList.Instance.MainObject = new MainObject();
							MainList.Instance.MainObject._userEntry.user_id = userSalted.user_information.user_id;
							MainList.Instance.MainObject._userEntry.username = userSalted.user_information.username;
							MainList.Instance.MainObject._userEntry.salt = userSalted.user_information.salt;
							MainList.Instance.MainObject._userEntry.createTS = userSalted.user_information.createTS;
							MainList.Instance.MainObject._userEntry.comment = userSalted.user_information.comment;

							// The stored password is the HMAC-SHA256 result of the plain text
							// password with the server salt, and this hash is also the credential
							// handed to CloudManager below.
							MainList.Instance.MainObject._userEntry.password = SecurityUtil.HashItWithHMACSHA256(SecureStringUtil.SecureStringToString(SafePassword),
																																								 MainList.Instance.MainObject.
																																									_userEntry.salt);

							MainList.Instance.MainObject._safeEntry.userID = userSalted.safe_information.userID;
							MainList.Instance.MainObject._safeEntry.safeName = userSalted.safe_information.safeName;
							MainList.Instance.MainObject._safeEntry.safe_id = userSalted.safe_information.safe_id;
							MainList.Instance.MainObject._safeEntry.deletedCategories = userSalted.safe_information.deletedCategories;
							MainList.Instance.MainObject._safeEntry.deletedItems = userSalted.safe_information.deletedItems;
							// Set to the server name for now; the collision check below may
							// replace it with a renamed local name.
							MainList.Instance.ActiveSafeName = userSalted.safe_information.safeName;

							CloudManager manager = new CloudManager(MainList.Instance.MainObject._userEntry.username, MainList.Instance.MainObject._userEntry.password);
							// Any result other than 1 is treated as a failed login and shown as a
							// wrong password.
							int result = manager.SynchronizeSafe(0);

							if (result != 1)
							{
								Application.Current.Dispatcher.BeginInvoke(
												new ThreadStart(delegate
												{
													WPFMessageBox.Show(Language.Instance.WrongPasswordShort,
																							Language.Instance.WrongPassword,
																							WPFMessageBoxImage.Alert);
													ActiveLogin = false;
												})); // If the caller thread is not the owner, the underlying program cant be called asyncron!
								return;
							}

							#region Test if the a local safe with the same name exits

							string safeName = userSalted.safe_information.safeName;
							string safeFolder = G.Sk.GetValue("SafeFolderPath", G.GetAppDataPath() + "\\Safe\\");
							if (safeFolder.Substring(0, safeFolder.Length - 1) != "\\")
							{
								safeFolder = safeFolder + Path.DirectorySeparatorChar;
							}
							// The server name carries no extension, so ".akd" is appended for the
							// existence check.
							if (
								File.Exists(safeFolder + safeName + ".akd"))
							{
								messagesShow = true;
								string newName = safeName;
								int i = 0;
								// Appends a counter until the name is free. For example, "Home"
								// becomes "Home0", then "Home1", then "Home2" while those names
								// exist.
								while (File.Exists(
									safeFolder + newName + ".akd"))
								{
									newName = safeName + i;
									i++;
								}
								// Not awaited: the worker continues while the notice is queued.
								// Because it is queued before the success delegate, it is shown
								// first, with the old and the new name.
								Application.Current.Dispatcher.BeginInvoke(
												new ThreadStart(delegate
												{
													WPFMessageBox.Show(Language.Instance.SafeNameAllreadyExitsShort,
																							string.Format(Language.Instance.SafeNameAllreadyExitsPart1 + "'{0}'" +
																														Language.Instance.SafeNameAllreadyExitsPart2 + " '{1}' " +
																														Language.Instance.SafeNameAllreadyExitsPart3, safeName, newName),
																							WPFMessageBoxImage.Information);

												}));
								safeName = newName;
							}
							#endregion
							MainList.Instance.ActiveSafeName = safeName;
							// Stored with the extension so the value matches the SafeNames
							// entries, which include it.
							G.Sk.SetEntry("LastActiveSafeName", safeName + _fileExtension);

							MainList.Instance.MainObject._safeEntry.cretedCloudUser = true;
							MainList.Instance.MainObject._safeEntry.synchronizeActive = true;
							MainList.Instance.MainObject._safeEntry.synchronizeFreq = 2;
							// The success message is skipped when the rename notice was already
							// queued. The main window opens before the login and cloud windows
							// close.
							Application.Current.Dispatcher.BeginInvoke(
											new ThreadStart(delegate
											{
												if (!messagesShow)
													WPFMessageBox.Show(Language.Instance.Operation_Success,
																							string.Format(Language.Instance.CloudLoginSuccessfullPart1 + " '{0}'" +
																														Language.Instance.CloudLoginSuccessfullPart2, safeName),
																							WPFMessageBoxImage.Information);

												MainWindow main = new MainWindow();
												main.Show();
												LoginScreenWindow.Instance.Close();
												ActiveLogin = false;
												CloudLoginScreenWindow.Instance.Close();
											}));
						}
						catch (Exception exception)
						{
							// Any exception in the worker lands here, is logged, and ends with the
							// cloud window closed and a generic error shown.
							G.log("CloudLogin: Something goes wrong. Error:" + exception.GetBaseException());
							Application.Current.Dispatcher.BeginInvoke(
											new ThreadStart(delegate
											{
												CloudLoginScreenWindow.Instance.Close(); // Close the CloudWindow

											}));
							Application.Current.Dispatcher.BeginInvoke(
											new ThreadStart(delegate
											{
												ActiveLogin = false;
												WPFMessageBox.Show(Language.Instance.Operation_Fails,
																						Language.Instance.ErrorHappened);
												CloudLoginScreenWindow.Instance.Close(); // Close the CloudWindow

											}));
						}
					});
				});
			}
		}

		public void FirstStartCheck()
		{
			// The DalraDex import is offered only when no KeyDepot safe exists yet.
			if (SafeNames.Count != 0) return;
			try
			{
				// Reads the DalraDex settings from the registry through SettingsKeeper.
				var sk = new SettingsKeeper(ManagerType.Reg, "dalradex", false);
				// An empty settings set under this registry name is taken to mean DalraDex is
				// absent.
				if (sk.GetAllEntries().Count == 0)
				{
					G.log("DalraDex was not installed.");
					return;
				}
				// Uses the DefaultSafesPath setting when present, otherwise a fixed folder under
				// the roaming application data folder.
				string safesPath = sk.GetValue("DefaultSafesPath", null) ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Obrotia\\dalradex\\Password Safes");
				if (Directory.Exists(safesPath))
				{
					// Only top-level *.aps files count; the import question appears only when at
					// least one exists.
					string[] safeFiles = Directory.GetFiles(safesPath, "*.aps", SearchOption.TopDirectoryOnly);
					if (safeFiles.Length > 0)
					{
						WPFMessageBoxResult answer = WPFMessageBox.Show(Language.Instance.FirstStart_DalraDexDetected,
														Language.Instance.FirstStart_DalraDexImportAsk,
														WPFMessageBoxButtons.YesNo,
														WPFMessageBoxImage.Question);
						if (answer == WPFMessageBoxResult.Yes)
						{
							StartToImport(safesPath);
						}
					}
				}
			}
			catch (Exception)
			{
				// Any exception while probing is logged as "not installed", and the check ends
				// quietly.
				G.log("Can´t get the old DalraDex Directory. Not installed.");
			}
		}

		/// <summary>
		/// Opens a file dialog, starting in defaultPath when one is given, and routes the chosen
		/// file by its extension. The switch compares exactly, so ".XML" or ".AKD" match no case
		/// and nothing happens.
		/// </summary>
		public void StartToImport(string defaultPath = null)
		{
			OpenFileDialog openFileDialog;
			if (defaultPath != null)
			{
				openFileDialog = new OpenFileDialog
				{
					Filter = "(*.aps,*.akd,*.xml)|*.aps;*.akd;*.xml|KeyDepot Safe (*.akd)|*.akd|KeyDepot Sicherung|*.zip",
					// Set filter for aps,akd and xml
					InitialDirectory = defaultPath // Set the folder to start in
				};
			}
			else
			{
				openFileDialog = new OpenFileDialog { Filter = "(*.aps,*.akd,*.xml)|*.aps;*.akd;*.xml|KeyDepot Safe (*.akd)|*.akd|KeyDepot Sicherung|*.zip" }; // Set filter for aps,akd and xml
			}
			// ShowDialog returns bool?, so comparing with true treats cancel and null alike as "do
			// nothing".
			if (openFileDialog.ShowDialog() == true) // Yes we want to import
			{
				string filePath = openFileDialog.FileName;
				var fileExtension = Path.GetExtension(filePath);
				switch (fileExtension)
				{
					case ".xml": // KeePass import
						var keepass = new KeePassImporter(openFileDialog.FileName);
						SecureString password = NewSafePasswordWindow.Prompt();
						// Cancel gives no password.
						if (password == null)
						{
							break;
						}
						// At least four characters are required: "abc" is rejected with
						// PasswordToShort, "abcd" goes on to the import.
						if (password.Length > 3)
						{
							// Start the import
							if (keepass.CreateNewSafeAndImportOldEntries(password))
							{
								Instance.UpdateSafeNames();
								WPFMessageBox.Show(Language.Instance.Operation_Success, Language.Instance.SettingsForm_ImportSuccessfull);
							}
							else
							{
								WPFMessageBox.Show(Language.Instance.Operation_Fails, Language.Instance.SettingsForm_ImportFailsLong);
							}
						}
						else
						{
							WPFMessageBox.Show(Language.Instance.Operation_Fails, Language.Instance.PasswordToShort);
						}
						break;
					case ".aps": // DalraDex SV Import
						SecureString pass = DalraDexOldSafePasswordWindow.Prompt();
						// A cancelled or empty prompt ends the case without any message.
						if (pass != null && pass.Length > 0)
						{
							var dalradex = new DalraDexOldImporter(openFileDialog.FileName, pass);
							if (!dalradex.CheckPasswordForSafe()) // Wrong password
							{
								WPFMessageBox.Show(Language.Instance.Operation_Fails, Language.Instance.SecurityCheck_PasswordInvalid, WPFMessageBoxImage.Error);
								// After a wrong password the file dialog is reopened, this time
								// without the DalraDex start folder.
								StartToImport();
							}
							else if (dalradex.CreateNewSafeAndImportOldEntries()) // Strarting Import
							{
								Instance.UpdateSafeNames();
								WPFMessageBox.Show(Language.Instance.Operation_Success,
														Language.Instance.SettingsForm_ImportSuccessfull, WPFMessageBoxImage.Information);
							}
							else
							{
								WPFMessageBox.Show(Language.Instance.Operation_Fails,
														Language.Instance.SettingsForm_ImportFails, WPFMessageBoxImage.Error);
							}
						}
						break;
					case ".akd": // KeyDepot Safe
						// Copy the safe to the safe directory
						if (!File.Exists(G.Sk.GetValue("SafeFolderPath", G.GetAppDataPath() + "\\Safe\\") +
										 Path.GetFileName(openFileDialog.FileName)))
						{
							File.Copy(openFileDialog.FileName,
										  G.Sk.GetValue("SafeFolderPath", G.GetAppDataPath() + "\\Safe\\") +
										  Path.GetFileName(openFileDialog.FileName)); // Copy
						}
						else
						{
							// Key exits, test for filename
							string newFileName = Path.GetFileNameWithoutExtension(openFileDialog.FileName);
							string safeFolder = G.Sk.GetValue("SafeFolderPath", G.GetAppDataPath() + "\\Safe\\");
							string newName = newFileName;
							int i = 0;
							while (File.Exists(
									safeFolder + newName + ".akd"))
							{
								newName = newFileName + i;
								i++;
							}
							newFileName = newName + ".akd";
							File.Copy(openFileDialog.FileName,
										  G.Sk.GetValue("SafeFolderPath", G.GetAppDataPath() + "\\Safe\\") +
										  Path.GetFileName(newFileName)); // Copy
						}
						Instance.UpdateSafeNames();
						break;
					case ".zip": // KeyDepot Backup
						var backupManager = new FileBackupManager();
						// Unlike the corrupted-safe restore in LoginCmd, this call gets the full
						// path of the chosen zip file.
						bool result = backupManager.RestoreBackupFromSelectedFile(openFileDialog.FileName);
						if (result)
						{
							Instance.UpdateSafeNames();
							WPFMessageBox.Show(Language.Instance.Operation_Success,
													  Language.Instance.SettingsForm_ImportSuccessfull, WPFMessageBoxImage.Information);
						}
						else
						{
							WPFMessageBox.Show(Language.Instance.Operation_Fails,
													  Language.Instance.SettingsForm_ImportFails, WPFMessageBoxImage.Error);
						}
						break;
				}
			}
		}

		#endregion ICommands

		/// <summary>
		/// Closes the cloud login window through its static Instance; nothing here changes
		/// ActiveLogin.
		/// </summary>
		public ICommand AbortCmd
		{
			get
			{
				return new DelegateCommand(param =>
				{
					CloudLoginScreenWindow.Instance.Close();
				});
			}
		}
	}
}
