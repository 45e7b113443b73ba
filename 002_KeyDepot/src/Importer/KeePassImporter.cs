/*
 * Imports a KeePass XML export as a brand-new safe held in the shared
 * `MainList.Instance.MainObject`. `CheckFileStructure` confirms the file exists and names KeePass
 * as its generator. `CreateNewSafeAndImportOldEntries` then resets the in-memory safe, gives it a
 * unique file name and password data, and calls `BeginImport`. `BeginImport` reads the groups and
 * hands their entries to `AddEntries` and `AddNewPassword`, which build categories and password
 * records. The safe is saved only when at least one entry came in, and `BeginImport` on its own
 * adds to whatever safe is currently loaded.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security;
using System.Xml;
using AbSettings;
using KeyDepot.CoreClasses;
using KeyDepot.Model;
using KeyDepot.Utils;
using KeyDepot.ViewModel;
using Metsys.Bson;

namespace KeyDepot.Importer
{
    /// <summary>
    /// Class to import KeePass Safes from their xml export files.
    /// </summary>
    public class KeePassImporter
    {
        #region Fields

        /// <summary>
        /// Path of the XML export, set once by the constructor and read by every method that loads
        /// the file.
        /// </summary>
        private string _importFileName;

        #endregion
        public KeePassImporter(string xmlFileName)
        {
            _importFileName = xmlFileName;
        }

        private bool CheckFileExists()
        {
            if(File.Exists(_importFileName))
            {
                 return true;   
            }
            return false;
            
        }

        /// <summary>
        /// Returns true only when the file exists and the Generator element's inner XML is exactly
        /// "KeePass"; malformed XML makes `XmlDocument.Load` throw instead of returning false.
        /// </summary>
        public bool CheckFileStructure()
        {
            if(CheckFileExists())
            {
                XmlDocument document = new XmlDocument();
                // With no resolver, `Load` does not fetch external DTDs or entities referenced by
                // the file.
                document.XmlResolver = null;
                document.Load(_importFileName);

                XmlNode generatorNode = document.SelectSingleNode("/KeePassFile/Meta/Generator");
                if(generatorNode!=null &&  generatorNode.InnerXml=="KeePass")
                {
                    return true;
                }
            }

            return false;

        }

        public bool CreateNewSafeAndImportOldEntries(SecureString safePassword)
        {
            // The folder is joined to the name by plain concatenation, so a configured
            // `SafeFolderPath` must end with a path separator.
            var folder = AbSettings.G.Sk.GetValue("SafeFolderPath", AbSettings.G.GetAppDataPath() + @"\Safe\");
            var safefilename = "KeePasssImport";
          

            if(File.Exists(folder+ safefilename+".akd"))
            {
            	var i = 0;
            	var temp = safefilename;
                // This picks the first free numbered name. If "KeePasssImport.akd" exists it tries
                // "KeePasssImport0", then "KeePasssImport1", and so on.
                while (File.Exists(folder + temp + ".akd"))
                {
                    temp = safefilename + i;
                    i++;
                }
                // From here on, `safefilename` includes ".akd", and that full name is stored in
                // the safe entry and passed to the login screen.
                safefilename = temp + ".akd";
            }
            else
            {
                safefilename =  safefilename + ".akd";
            }

            // A new safe starts empty, not with the last created or imported one.
            MainList.Instance.MainObject = new MainObject();
            MainList.Instance.MainObject._userEntry.user_id = ObjectId.NewObjectId();
            // The stored password value is the result of `HashItWithHMACSHA256` over the plain
            // text of `safePassword` with this fresh salt.
            MainList.Instance.MainObject._userEntry.salt = SecurityUtil.GetSalt(6);
            MainList.Instance.MainObject._userEntry.password =SecurityUtil.HashItWithHMACSHA256(SecureStringUtil.SecureStringToString(safePassword),MainList.Instance.MainObject._userEntry.salt);
            MainList.Instance.MainObject._safeEntry.safe_id = ObjectId.NewObjectId();
            MainList.Instance.MainObject._safeEntry.safeName = safefilename;
            // The safe starts at version 0, so every category and entry that the import creates
            // gets version 1.
            MainList.Instance.MainObject._safeEntry.version = 0;

            MainList.Instance.ActiveSafeName = safefilename;
            MainList.Instance.SafePassword = safePassword;

            // BeginImport rethrows any error, so a bad file leaves this method by exception and
            // nothing is saved.
            var success = BeginImport();
            
            if(success)
            {
                // The safe is written only when at least one titled entry was imported, and a
                // failed save fails the import.
                if (!MainList.Instance.SaveGlobalSafe(false))
                {
                    return false;
                }
                // Refreshes the login screen's list of safes and preselects the new one.
                LoginScreenViewModel.Instance.UpdateSafeNames();
                LoginScreenViewModel.Instance.LastActiveSafeName = safefilename;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Entries directly under a root group go to the "Main" category, and each child group of a
        /// root group becomes its own category. Entries in groups nested any deeper are not read.
        /// Returns true only when the helpers added at least one entry.
        /// </summary>
        public bool BeginImport()
        {
            try
            {
                XmlDocument document = new XmlDocument();
                document.XmlResolver = null;
                document.Load(_importFileName);
                int counter = 0;

                var passwordEntriesNotGroup = document.SelectNodes("/KeePassFile/Root/Group/Entry");
                if (passwordEntriesNotGroup!=null)
                {
                    counter = counter + AddEntries(passwordEntriesNotGroup, "Main");
                }
                var passwordGroups = document.SelectNodes("/KeePassFile/Root/Group/Group");
                if (passwordGroups != null)
                {
                    // `i` counts every child group, including empty ones. For example, an unnamed
                    // third group becomes "3" even if the second group had no entries.
                    int i = 1;
                    foreach (XmlNode passwordGroup in passwordGroups)
                    {
                        var nameNode = passwordGroup.SelectSingleNode("./Name");
                        string name = null;
                        if(nameNode !=null)
                        {
                             name = nameNode.InnerText;
                        }

                       
                        var passwordEntries = passwordGroup.SelectNodes("Entry");

                        // A group with no direct Entry children creates no category, even when it
                        // has a name.
                        if (passwordEntries != null && passwordEntries.Count > 0)
                        {
                            if (string.IsNullOrEmpty(name))
                            {
                                name = (i).ToString();
                            }
                            counter = counter + AddEntries(passwordEntries, name);
                        }


                        i++;
                    }
                }
                if (counter >0)
                    return true;

                return false;
               
            }
            catch (Exception exception)
            {

                // The error is logged and rethrown so that the caller sees it.
                AbSettings.G.log("Error on Import KeyPass.Error:" + exception.GetBaseException());
                throw;
            }
        }

        /// <summary>
        /// Builds one `PasswordEntry` per Entry node, each with its own salt. That salt encrypts
        /// the user name, password, URL and notes through `SimpleAes`, while the title stays as
        /// plain text in `name`. The category is looked up or created only when the first titled
        /// entry appears, and it is matched on "KeePass_" plus the group name, so two groups with
        /// the same name share one category. Returns the number of entries added.
        /// </summary>
        private int AddEntries(XmlNodeList xmlNodeList, string categoryName)
        {
            int added = 0;
            CategoryEntry category = null;
            if (xmlNodeList != null)
            {

                foreach (XmlNode node in xmlNodeList)
                {
                    var passwordEntry = new PasswordEntry();
                    passwordEntry.passwordsalt = SecurityUtil.GetSalt(6);

                    // Only the String children directly under this Entry node are read.
                    var unicodeStringNodes = node.SelectNodes("String");           
                    if (unicodeStringNodes != null && unicodeStringNodes.Count>0)
                    {
                        //just look for some current subnodes in the safe
                        foreach (XmlNode unicodeStringNode in unicodeStringNodes)
                        {
                            if (unicodeStringNode != null)
                            {
                                var keyNode = unicodeStringNode.SelectSingleNode("Key");
                                var valueNode = unicodeStringNode.SelectSingleNode("Value");
                                
                                // If a key appears twice in one entry, the later value overwrites
                                // the earlier one.
                                if (keyNode != null && valueNode != null &&  keyNode.InnerText == "UserName")
                                    passwordEntry.username = SimpleAes.AesEncryption(valueNode.InnerText, passwordEntry.passwordsalt); 

                                if (keyNode != null && valueNode != null &&  keyNode.InnerText == "Password")
                                    passwordEntry.password = SimpleAes.AesEncryption(valueNode.InnerText, passwordEntry.passwordsalt);

                                if (keyNode != null && valueNode != null &&  keyNode.InnerText == "Title")
                                    passwordEntry.name = valueNode.InnerText;  

                                if (keyNode != null && valueNode != null &&  keyNode.InnerText == "URL")
                                    passwordEntry.domain = SimpleAes.AesEncryption(valueNode.InnerText, passwordEntry.passwordsalt);   
                                           
                                if (keyNode != null && valueNode != null && keyNode.InnerText == "Notes")
                                    passwordEntry.comment = SimpleAes.AesEncryption(valueNode.InnerText, passwordEntry.passwordsalt);
                                
                            }
                        }


                        // An entry without a Title is dropped and not counted, and it never causes
                        // a category to be created.
                        if (!string.IsNullOrEmpty(passwordEntry.name))
                        {
                            if (category ==null )
                            {
                                var categoryList =
                                    MainList.Instance.MainObject._categoryEntries.Where(
                                        x => x.category_name == "KeePass_"+categoryName).ToList();
                                if (categoryList.Count > 0)
                                    category = categoryList.First();
                                else
                                {
                                    category = new CategoryEntry();
                                    category.category_id = ObjectId.NewObjectId();
                                    category.category_name = "KeePass_" + categoryName;
                                    category.passwordEntries = 0;
                                    // A new category goes after the existing ones: with two
                                    // categories already present, it gets position 3.
                                    category.position = MainList.Instance.MainObject._categoryEntries.Count + 1;
                                    category.version = MainList.Instance.MainObject._safeEntry.version + 1;
                                    category.safe_id = MainList.Instance.MainObject._safeEntry.safe_id;
                                    MainList.Instance.MainObject._safeEntry.localChange = true;
                                    MainList.Instance.MainObject._categoryEntries.Add(category);
                                }
                            }
                            if (AddNewPassword(passwordEntry,category))
                                added++;
                        }
                    }
                }
            }
            return added;
        }
        /// <summary>
        /// Assigns fresh ids, links the entry to its category and the current safe, and raises the
        /// category's entry count. The name check repeats the one in `AddEntries`, so this returns
        /// false only for an untitled entry.
        /// </summary>
        private bool AddNewPassword(PasswordEntry newPasswordEntry, CategoryEntry newCategory)
        {
            if (!string.IsNullOrEmpty(newPasswordEntry.name))
            {
                newPasswordEntry.password_id = ObjectId.NewObjectId();
                newPasswordEntry.category_id = newCategory.category_id;
                newPasswordEntry.safe_id = MainList.Instance.MainObject._safeEntry.safe_id;
                newPasswordEntry.version = MainList.Instance.MainObject._safeEntry.version + 1;
                MainList.Instance.MainObject._passwordEntries.Add(newPasswordEntry);
                newCategory.passwordEntries = newCategory.passwordEntries + 1;
                //update the change event, by removing and re-add
                MainList.Instance.MainObject._categoryEntries.Remove(newCategory);
                MainList.Instance.MainObject._categoryEntries.Add(newCategory);
                return true;
            }
            return false;
        }
    }
}
