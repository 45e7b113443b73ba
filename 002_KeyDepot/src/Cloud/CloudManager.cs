/*
 * Keeps the local safe held by MainList in step with a server reached through KeyDepotClient.
 * SynchronizeSafe drives the flow: if the safe entry's localChange flag is set, it first pushes
 * deletions and then the entries whose version is one above the safe version. Only when that
 * returns 1 does it log in and merge the server's changed categories, passwords and deletion
 * lists. Adds, removes and the per-category recount are queued on the WPF dispatcher. Each
 * authenticated request first copies the username and decrypted password into the shared client,
 * and int results use 1 for success.
 */
using KeyDepot.CoreClasses;
using KeyDepot.Model;
using KeyDepot.Utils;
using KeyDepotRestInterface;
using KeyDepotRestInterface.CoreClasses;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security;
using System.Threading;
using AbSettings;
using SafeEntry = KeyDepot.CoreClasses.SafeEntry;

namespace KeyDepot.Cloud
{
    /// <summary>
    /// One instance holds one user's credentials and one client, and each request method overwrites
    /// the client's Username and Password before sending, so all calls share that client state.
    /// </summary>
    class CloudManager
    {
        private string _username;

        /// <summary>
        /// Kept as a SecureString between calls and turned back into a plain string each time it is
        /// handed to the client.
        /// </summary>
        private SecureString _password;

        /// <summary>
        /// Shared by all requests; its Username and Password properties are set again before each
        /// authenticated call, CheckApi excepted.
        /// </summary>
        KeyDepotClient client;

        /// <summary>
        /// Create a new CloudManager with the username and password.
        /// </summary>
        public CloudManager(string username, string password) {
            this._username = username;
            // Converted at construction so the field never holds the plain string; the client is
            // created without credentials and receives them per request.
            this._password = SecureStringUtil.ToSecureString(password);

            client = new KeyDepotClient();
        }


        /// <summary>
        /// Check the api and its version on the server
        /// </summary>
        public ApiObject CheckApi() {

            // Sends no credentials of its own; the client keeps whatever Username and Password the
            // last request set.
            return client.ApiCheck();
        }

        /// <summary>
        /// Send the login request with username and password to the server
        /// <para>Return a class with all login informations</para>
        /// </summary>
        LoginObject DoLogin(int safe_version)
        {
            client.Username = _username;
            client.Password = SecureStringUtil.SecureStringToString(_password);
            // SynchronizeSafe reads success, error and updates from the returned object.
            return client.DoLogin(safe_version);
        }

        /// <summary>
        /// Send a request to delete a user
        /// <para>The last sucessfull login is required</para>
        /// </summary>
        public UserStatus DeleteUser() {
            client.Username = _username;
            client.Password = SecureStringUtil.SecureStringToString(_password);
            // CloudManager keeps no login state, so the doc comment's requirement of a prior login
            // is left to the caller.
            return client.DeleteUser();
        }

        /// <summary>
        /// Change the password of the current user.
        /// <para>The last successful login is required.</para>
        /// </summary>
        public UserStatus ChangeUserPassword(CoreClasses.UserEntry updatedUser) {
            client.Username = _username;
            client.Password = SecureStringUtil.SecureStringToString(_password);

            // Maps the local UserEntry onto the REST type field by field; the comment is replaced
            // by the text Changed Password followed by the current time, so any comment on
            // updatedUser is not sent.
            KeyDepotRestInterface.CoreClasses.UserEntry usr = new KeyDepotRestInterface.CoreClasses.UserEntry() { user_id = updatedUser.user_id, username = updatedUser.username, password = updatedUser.password, comment = "Changed Password" + DateTime.Now.ToLocalTime(), salt = updatedUser.salt, createTS = updatedUser.createTS };


            return client.UpdateUser(usr);
        }


        /// <summary>
        /// Updates all changed passwords and categories on the server.
        /// <para>Return a list of passwords/categories that fail an update.</para>
        /// </summary>
        /// <param name="listCategories">List of changed Categories</param>
        /// <param name="listPasswords">List of changed passwords</param>
        UpdatedCategoryPasswords UpdateEntries(List<CoreClasses.CategoryEntry> listCategories, List<CoreClasses.PasswordEntry> listPasswords) {
            client.Username = _username;
            client.Password = SecureStringUtil.SecureStringToString(_password);

            // Builds REST copies rather than sending the local objects; only id, name, safe id,
            // version and position go with each category.
            List<KeyDepotRestInterface.CoreClasses.CategoryEntry> categories = new List<KeyDepotRestInterface.CoreClasses.CategoryEntry>();
            KeyDepotRestInterface.CoreClasses.CategoryEntry entry;
            foreach (CoreClasses.CategoryEntry changedCategory in listCategories) {
                entry = new KeyDepotRestInterface.CoreClasses.CategoryEntry();
                entry.category_id = changedCategory.category_id;
                entry.category_name = changedCategory.category_name;
                entry.safe_id = changedCategory.safe_id;
                entry.version = changedCategory.version;
                entry.position = changedCategory.position;
                categories.Add(entry);
            }

            List<KeyDepotRestInterface.CoreClasses.PasswordEntry> passwords = new List<KeyDepotRestInterface.CoreClasses.PasswordEntry>();
            KeyDepotRestInterface.CoreClasses.PasswordEntry itm;
            // Every field the server stores is sent, domain included.
            foreach (CoreClasses.PasswordEntry changedPassword in listPasswords) {
                itm = new KeyDepotRestInterface.CoreClasses.PasswordEntry();
                itm.password_id = changedPassword.password_id;
                itm.password = changedPassword.password;
                itm.category_id = changedPassword.category_id;
                // The local field passwordsalt maps to password_salt on the REST type.
                itm.password_salt = changedPassword.passwordsalt;
                itm.safe_id = changedPassword.safe_id;
                // Sent as stored locally, which for entries chosen by SendUpdates is one above the
                // safe version.
                itm.version = changedPassword.version;
                itm.domain = changedPassword.domain;
                itm.comment = changedPassword.comment;
                itm.name = changedPassword.name;
                itm.username = changedPassword.username;
                itm.user_fields = changedPassword.user_fields;
                passwords.Add(itm);
            }

            // Both lists go in one request; the result carries overall success, per-item status
            // lists and the safe_version that SendUpdates reads when update_version_safe is set.
            return client.UpdateCategoryPasswords(categories, passwords);
        }

        /// <summary>
        /// Send deleted only on the server
        /// </summary>
        StatusDeleteCategory DeleteCategories(List<string> deletedCategories){
            client.Username = _username;
            client.Password = SecureStringUtil.SecureStringToString(_password);

            // The ID list is passed as given; SendLocalChangesToTheServer hands in the safe
            // entry's deletedCategories.
            return client.DeleteCategories(deletedCategories);
        }


        /// <summary>
        /// Counterpart of DeleteCategories for password IDs, fed with the safe entry's
        /// deletedItems.
        /// </summary>
        StatusDeletePassword DeletePasswords(List<string> deletedItems){
            client.Username = _username;
            client.Password = SecureStringUtil.SecureStringToString(_password);

            return client.DeletePasswords(deletedItems);
        }

        /// <summary>
        /// Do login on the server, that check the username and password and compare versions and return changes since last login.
        /// <para>By calling this method, changes local and to the server sends first. After they are sent the login request is send and returns the updated informations.</para>
        /// </summary>
        public int SynchronizeSafe(int safeVersion) {
            // Local edits are pushed before logging in, so after a successful push the login reply
            // is merged on top of a server state that already holds them.
            if (MainList.Instance.MainObject._safeEntry.localChange)
            {
                int send = SendLocalChangesToTheServer(safeVersion);
                // Any result other than 1 (a server error code, or 0 when the server gave none)
                // stops the sync before login, and localChange stays set so the next call retries
                // the push.
                if (send != 1)
                {

                    G.log("Can´t synchronize local changes with the server. Aborting all further request.");
                    return send;

                }
                else
                {
                    //everything is fine, remove flag
                    MainList.Instance.MainObject._safeEntry.localChange = false;
                }
            }
            // Also reached when nothing was pending; the local safe entry may have been replaced
            // by SendUpdates, but DoLogin still receives the caller's safeVersion.
            LoginObject loginObject = DoLogin(safeVersion);

            // Three outcomes: success with must_update merges the updates below, failure returns
            // an error code, and success without must_update changes nothing and returns 1.
            if (loginObject.success && loginObject.updates.must_update)
            {
                // A null or empty list skips the category merge.
                if (loginObject.updates.changed_category != null && loginObject.updates.changed_category.Count > 0)
                { //we have changed categories since last version
                    foreach (KeyDepotRestInterface.CoreClasses.CategoryEntry changedCategory in loginObject.updates.changed_category)
                    {
                        CoreClasses.CategoryEntry entryToChange =null;
                        try
                        {
                            // SingleOrDefault throws when two local categories share the ID; that
                            // is logged and rethrown, which ends the whole synchronization with
                            // the exception.
                            entryToChange = MainList.Instance.GetCategoryList().SingleOrDefault(x => x.category_id == changedCategory.category_id);
                        }catch(Exception ex)
                        {
                            G.log("CloudManager: On updating a category. Error:" + ex.GetBaseException());
                            throw;
                        }

                        // A match is changed in place; its category_id assignment rewrites the
                        // same value it was found by.
                        if (entryToChange != null)
                        {
                            //Update the entry
                            entryToChange.safe_id = changedCategory.safe_id;
                            entryToChange.category_id = changedCategory.category_id;
                            entryToChange.category_name = changedCategory.category_name;
                            entryToChange.version = changedCategory.version;
                            entryToChange.position = changedCategory.position;

                        }
                        else
                        {
                            //no local object was found, so create a new one
                            CoreClasses.CategoryEntry newCategoryEntry = new CoreClasses.CategoryEntry();
                            newCategoryEntry.category_id = changedCategory.category_id;
                            newCategoryEntry.category_name = changedCategory.category_name;
                            newCategoryEntry.safe_id = changedCategory.safe_id;
                            newCategoryEntry.version = changedCategory.version;
                            newCategoryEntry.position = changedCategory.position;
                            // BeginInvoke only queues the add on the UI thread and returns, so the
                            // entry joins _categoryEntries later; newCategoryEntry is declared
                            // inside the loop, so each queued delegate adds its own object.
                            System.Windows.Application.Current.Dispatcher.BeginInvoke(new ThreadStart(delegate
                            {
                                MainList.Instance.MainObject._categoryEntries.Add(newCategoryEntry);
                            }));
                        }
                    }
                }

                if (loginObject.updates.changed_password != null && loginObject.updates.changed_password.Count > 0) {

                    foreach (KeyDepotRestInterface.CoreClasses.PasswordEntry changedPassword in loginObject.updates.changed_password) {
                        CoreClasses.PasswordEntry entryToChange = null;
                        try
                        {
                            // Same rule as for categories: duplicate password IDs make
                            // SingleOrDefault throw, and the rethrow aborts the synchronization.
                            entryToChange = MainList.Instance.GetPasswordList().SingleOrDefault(x => x.password_id == changedPassword.password_id);
                        }catch(Exception ex)
                        {
                            G.log("CloudManager: On updating a password. Error:" + ex.GetBaseException());
                            throw;
                        }
                        // Every field the server sends is copied; password_id is the key and
                        // stays.
                        if (entryToChange != null)
                        {
                            //An update existing object update the values...
                            entryToChange.passwordsalt = changedPassword.password_salt;
                            entryToChange.password = changedPassword.password;
                            entryToChange.username = changedPassword.username;
                            entryToChange.user_fields = changedPassword.user_fields;
                            entryToChange.comment = changedPassword.comment;
                            entryToChange.safe_id = changedPassword.safe_id;
                            entryToChange.name = changedPassword.name;
                            entryToChange.category_id = changedPassword.category_id;
                            entryToChange.version = changedPassword.version;
                            entryToChange.domain = changedPassword.domain;

                        }
                        else
                        {
                            //No local object was found, so create a new one
                            CoreClasses.PasswordEntry newPasswordEntry = new CoreClasses.PasswordEntry();
                            // Every server field, password_id included, is copied into the new
                            // local entry.
                            newPasswordEntry.passwordsalt = changedPassword.password_salt;
                            newPasswordEntry.category_id = changedPassword.category_id;
                            newPasswordEntry.comment = changedPassword.comment;
                            newPasswordEntry.domain = changedPassword.domain;
                            newPasswordEntry.name = changedPassword.name;
                            newPasswordEntry.password = changedPassword.password;
                            newPasswordEntry.password_id = changedPassword.password_id;
                            newPasswordEntry.safe_id = changedPassword.safe_id;
                            newPasswordEntry.user_fields = changedPassword.user_fields;
                            newPasswordEntry.username = changedPassword.username;
                            newPasswordEntry.version = changedPassword.version;
                            // Queued like new categories; the add happens later on the UI thread.
                            System.Windows.Application.Current.Dispatcher.BeginInvoke(new ThreadStart(delegate
                            {
                                MainList.Instance.MainObject._passwordEntries.Add(newPasswordEntry);
                            }));
                        }
                    }

                }
                // A must_update reply without safe_information counts as an API error, and the
                // exception at the end of this block reaches the caller instead of a return code.
                if (loginObject.updates.safe_information != null) {
                    //Get the Safe version informaitons


                    SafeEntry safeEntry = new SafeEntry();
                    safeEntry.safe_id = loginObject.updates.safe_information.safe_id;
                    safeEntry.safeName = loginObject.updates.safe_information.safeName;
                    safeEntry.userID = loginObject.updates.safe_information.userID;
                    safeEntry.version = loginObject.updates.safe_information.version;
                    // Union merges the local and server deletion lists and drops duplicate IDs,
                    // e.g. local {a, b} and server {b, c} give {a, b, c}; both lists must be
                    // non-null, since Union throws on a null sequence.
                    safeEntry.deletedItems = MainList.Instance.MainObject._safeEntry.deletedItems.Union(loginObject.updates.safe_information.deletedItems).ToList();
                    safeEntry.deletedCategories = MainList.Instance.MainObject._safeEntry.deletedCategories.Union(loginObject.updates.safe_information.deletedCategories).ToList();

                    //Search for the deleted items
                    if (safeEntry.deletedItems != null && safeEntry.deletedItems.Count > 0) {
                        // Every merged ID is looked up, including IDs whose entries are already
                        // gone; those simply find nothing.
                        foreach (String deletedItem in safeEntry.deletedItems) {
                            CoreClasses.PasswordEntry passwordEntry = null;
                            try
                            {
                                // FirstOrDefault returns the first match and does not throw for
                                // duplicates, so at most one entry per ID is removed in each pass.
                                passwordEntry = MainList.Instance.MainObject._passwordEntries.FirstOrDefault(x => x.password_id == deletedItem);
                            }catch(Exception ex)
                            {
                                G.log("SynchronizeSafe:Found more than one object, that use the same ID password_id.Error:" + ex.GetBaseException());
                                passwordEntry = null;
                            }
                            if (passwordEntry != null)
                            {
                                try
                                {
                                    // passwordEntry is declared inside the loop, so each queued
                                    // delegate removes the entry found in its own iteration.
                                    System.Windows.Application.Current.Dispatcher.BeginInvoke(new ThreadStart(delegate
                                    {
                                        MainList.Instance.MainObject._passwordEntries.Remove(passwordEntry);
                                    }));
                                }
                                catch (Exception ex)
                                {
                                    G.log("Can´t remove the passwordentry. EntryNumber" + passwordEntry.password_id + " Error:" + ex.GetBaseException());
                                }
                            }
                        }
                    }

                    if (safeEntry.deletedCategories != null && safeEntry.deletedCategories.Count > 0)
                    {
                        foreach (String deletedCategory in safeEntry.deletedCategories)
                        {
                            CoreClasses.CategoryEntry categoryEntry = null;
                            try
                            {
                                // Category IDs are compared with Equals, and the first match is
                                // taken as for passwords.
                                categoryEntry = MainList.Instance.MainObject._categoryEntries.FirstOrDefault(x => x.category_id.Equals(deletedCategory));
                            }catch(Exception ex)
                            {
                                G.log("SynchronizeSafe: Found more than one object, that use the same ID password_id. Error:" + ex.GetBaseException());
                                categoryEntry = null;
                            }
                            if (categoryEntry != null)
                            {
                                try
                                {
                                    System.Windows.Application.Current.Dispatcher.BeginInvoke(new ThreadStart(delegate
                                    {
                                        MainList.Instance.MainObject._categoryEntries.Remove(categoryEntry);
                                    }));
                                }
                                catch (Exception ex)
                                {
                                    G.log("Can´t delete category " + categoryEntry.category_name + " ("+categoryEntry.category_id+" ).Error:" + ex.GetBaseException());
                                }
                            }
                        }

                    }
                    // Queued after all the adds and removes above on the same dispatcher, and WPF
                    // runs equal-priority BeginInvoke items in the order queued, so the recount
                    // sees them applied.
                    System.Windows.Application.Current.Dispatcher.BeginInvoke(new ThreadStart(delegate
                    {
                        //update the UI after synchronisation
                        UpdateLocalCountOfCategory();
                    }));

                    //Decision, if we should take online safe version or not
                    if (MainList.Instance.MainObject._safeEntry.version < loginObject.updates.safe_information.version)
                    {
                        //Online version is newer, update local version copy
                        G.log("Update Safe with the latest Version from the server");
                        // Only a strictly newer server version replaces the local entry, e.g.
                        // local 4 and server 5 replaces it while 5 and 5 keeps it; the deletions
                        // above are applied either way.
                        MainList.Instance.MainObject._safeEntry = UpdateSafe(safeEntry, loginObject);
                    }

                }
                else
                {
                    G.log("Get illegal object of safe-information");
                    throw new ApplicationException("Can´t find Safe Information. API Error.");
                }
            }
            else if (!loginObject.success)
            {
                if (loginObject.error != null)
                {
                    G.log("Synchronize: The Server sends an error. ErrorCode: " + loginObject.error.errorcode + " ErrorMessages: " + loginObject.error.errormsg);
                    // The server's error code is returned as is; callers can tell it from success
                    // only by its not being 1.
                    return loginObject.error.errorcode;
                }
                else
                {
                    // 500 is returned when the server reports failure without an error object.
                    G.log("Login was not successfull...found no ErrorCode. Aborting.");
                    //handle errors
                    return 500;
                }
            }

            // 1 means success for SynchronizeSafe, SendLocalChangesToTheServer and SendUpdates
            // alike.
            return 1;

        }

        /// <summary>
        /// Refills the entry built in SynchronizeSafe from safe_information and re-merges the
        /// deletion lists with the current local ones. It carries over the local synchronizeActive,
        /// synchronizeFreq and cretedCloudUser values, but not localChange, and returns null if
        /// either argument is null.
        /// </summary>
        SafeEntry UpdateSafe(SafeEntry safeEntry, LoginObject loginObject) {
            if (safeEntry != null && loginObject != null) {
                safeEntry.safeName = loginObject.updates.safe_information.safeName;
                safeEntry.safe_id = loginObject.updates.safe_information.safe_id;
                safeEntry.userID = loginObject.updates.safe_information.userID;
                safeEntry.version = loginObject.updates.safe_information.version;
                safeEntry.deletedItems = MainList.Instance.MainObject._safeEntry.deletedItems.Union(loginObject.updates.safe_information.deletedItems).ToList();
                safeEntry.deletedCategories = MainList.Instance.MainObject._safeEntry.deletedCategories.Union(loginObject.updates.safe_information.deletedCategories).ToList();
                safeEntry.synchronizeActive = MainList.Instance.MainObject._safeEntry.synchronizeActive;
                safeEntry.synchronizeFreq = MainList.Instance.MainObject._safeEntry.synchronizeFreq;
                safeEntry.cretedCloudUser = MainList.Instance.MainObject._safeEntry.cretedCloudUser;
                return safeEntry;
            }

            return null;
        }

        /// <summary>
        /// Same pattern as UpdateSafe(UpdatedCategoryPasswords), reading from
        /// updateCategory.safe_version; null input gives null.
        /// </summary>
        SafeEntry UpdateSafe(UpdateCategory updateCategory) {

            if (updateCategory != null) {
                SafeEntry safeEntry = new SafeEntry();
                safeEntry.safeName = updateCategory.safe_version.safeName;
                safeEntry.safe_id = updateCategory.safe_version.safe_id;
                safeEntry.userID = updateCategory.safe_version.userID;
                safeEntry.version = updateCategory.safe_version.version;
                safeEntry.deletedItems = MainList.Instance.MainObject._safeEntry.deletedItems.Union(updateCategory.safe_version.deletedItems).ToList();
                safeEntry.deletedCategories = MainList.Instance.MainObject._safeEntry.deletedCategories.Union(updateCategory.safe_version.deletedCategories).ToList();
                safeEntry.synchronizeActive = MainList.Instance.MainObject._safeEntry.synchronizeActive;
                safeEntry.synchronizeFreq = MainList.Instance.MainObject._safeEntry.synchronizeFreq;
                safeEntry.cretedCloudUser = MainList.Instance.MainObject._safeEntry.cretedCloudUser;
                return safeEntry;
            }

            return null;
        }

        /// <summary>
        /// Same as the overload above, with safe_version taken from an UpdatePassword result.
        /// </summary>
        SafeEntry UpdateSafe(UpdatePassword updatePassword){
            if (updatePassword != null)
            {
                SafeEntry safeEntry = new SafeEntry();
                safeEntry.safeName = updatePassword.safe_version.safeName;
                safeEntry.safe_id = updatePassword.safe_version.safe_id;
                safeEntry.userID = updatePassword.safe_version.userID;
                safeEntry.version = updatePassword.safe_version.version;
                safeEntry.deletedItems = MainList.Instance.MainObject._safeEntry.deletedItems.Union(updatePassword.safe_version.deletedItems).ToList();
                safeEntry.deletedCategories = MainList.Instance.MainObject._safeEntry.deletedCategories.Union(updatePassword.safe_version.deletedCategories).ToList();
                safeEntry.synchronizeActive = MainList.Instance.MainObject._safeEntry.synchronizeActive;
                safeEntry.synchronizeFreq = MainList.Instance.MainObject._safeEntry.synchronizeFreq;
                safeEntry.cretedCloudUser = MainList.Instance.MainObject._safeEntry.cretedCloudUser;
                return safeEntry;
            }

            return null;
        }



        /// <summary>
        /// Recomputes each category's passwordEntries as the number of passwords with the same
        /// category_id, e.g. three passwords pointing at category x set x's count to 3;
        /// SynchronizeSafe runs it on the UI thread through the dispatcher.
        /// </summary>
        private void UpdateLocalCountOfCategory() {
            if (MainList.Instance.MainObject._categoryEntries.Count > 0) {
                foreach (CoreClasses.CategoryEntry categoryEntry in MainList.Instance.MainObject._categoryEntries) {
                    IEnumerable<CoreClasses.PasswordEntry> categoryPasswords = MainList.Instance.MainObject._passwordEntries.Where(x => x.category_id == categoryEntry.category_id);
                    categoryEntry.passwordEntries = categoryPasswords.Count();
                }
            }
        }

        /// <summary>
        /// Send the local changes (delete, updates) of keys and passwords to the server.
        /// <para>If latest version on the server will not be affected, all changes are updated and local version will be incremented.</para>
        /// </summary>
        /// <returns>Return 1 if operation finished without errors. Else return a errorcode from ErrorsServer.cs</returns>
        public int SendLocalChangesToTheServer(int currentSafeVersion) {
            // Deletions are sent only while localChange is set. A failed deletion is logged and
            // returned like a failed update, so localChange stays set and it is sent again.
            if (MainList.Instance.MainObject._safeEntry.localChange) {
                // Passwords are deleted before categories, and a password failure returns before
                // any category deletion or update is sent.
                StatusDeletePassword deletePasswordStatus = DeletePasswords(MainList.Instance.MainObject._safeEntry.deletedItems);
                if (!deletePasswordStatus.success) {
                    try
                    {
                        // If error is null, reading errorcode throws inside this try and the catch
                        // logs that exception instead.
                        G.log("Error on deleting passwords on the server. ErrorCode:" + deletePasswordStatus.error.errorcode + " ErrorMsg:" + deletePasswordStatus.error.errormsg);
                    }catch(Exception ex)
                    {
                        G.log("Error on deleting passwords on the server. Error:" + ex.GetBaseException());
                    }
                    // 0 stands for a failure without an error object; like any non-1 value it
                    // makes SynchronizeSafe stop.
                    return deletePasswordStatus.error != null ? deletePasswordStatus.error.errorcode : 0;
                }

                StatusDeleteCategory deleteCategoryStatus = DeleteCategories(MainList.Instance.MainObject._safeEntry.deletedCategories);
                if (!deleteCategoryStatus.success) {
                    try
                    {
                        G.log("Error on deleting categories on the server. ErrorCode:" + deleteCategoryStatus.error.errorcode + " ErrorMsg:" + deleteCategoryStatus.error.errormsg);
                    }catch(Exception ex)
                    {
                        G.log("Error on deleting categories on the server. Error:" + ex.GetBaseException());
                    }
                    // Same rule for categories, returned before SendUpdates runs.
                    return deleteCategoryStatus.error != null ? deleteCategoryStatus.error.errorcode : 0;

                }

            }


            //Send all local chnages (category and passwords) to the server
            int sendupdates = SendUpdates(currentSafeVersion);
            // SendUpdates runs whether or not localChange was set, so calling this method directly
            // still sends versioned entries.
            if (sendupdates != 1) {
                return sendupdates;
            }
            return 1;
        }


        private int SendUpdates(int currentSafeVersion) {
            // Changed entries are marked by a version one above the safe version, e.g. with
            // currentSafeVersion 7 only categories and passwords at version 8 are sent; ToList
            // fixes the selection before the request.
            IEnumerable<CoreClasses.CategoryEntry> changedCategories = MainList.Instance.MainObject._categoryEntries.Where(i => i.version == currentSafeVersion + 1);
            List<CoreClasses.CategoryEntry> categories = changedCategories.ToList();
            IEnumerable<CoreClasses.PasswordEntry> changedPasswords = MainList.Instance.MainObject._passwordEntries.Where(i => i.version == currentSafeVersion + 1);
            List<CoreClasses.PasswordEntry> passwords = changedPasswords.ToList();

            // No request is made when nothing matches, and that counts as success.
            if (passwords.Count == 0 && categories.Count == 0)
            {
                G.log("Find no Updates for the server. Skip the update Request.");
                return 1;
            }
            if (passwords.Count != 0)
            {
                G.log("Found " + passwords.Count + " updated or new Passwords. Send to the Server.");
            }
            if (categories.Count != 0)
            {
                G.log("Found " + categories.Count + " updated or new Categories. Send to the server.");
            }
            UpdatedCategoryPasswords updated = UpdateEntries(categories, passwords);

            // Overall success gives 1 even when single items failed; those failures are only
            // logged.
            if (updated.success)
            {
                //All performs where successfull, but we need to search for items, that was not updated
                if (updated.update_category_status != null)
                {
                    foreach (StatusUpdateCategory updatedCategory in updated.update_category_status) {
                        if (!updatedCategory.success)
                        {
                            G.log("Category '" + updatedCategory.category_id + "' can´t updated. Error:" + updatedCategory.error.errormsg);
                        }                        
                    }
                }
                if (updated.update_password_status != null)
                {
                    foreach (StatusUpdatePassword updatedPassword in updated.update_password_status) {
                        if (!updatedPassword.success)
                        {
                            G.log("Password '" + updatedPassword.password_id + "' can´t updated. Error:" + updatedPassword.error.errormsg);
                        }
                    }
                }
                if (updated.update_version_safe)
                {
                    // The local safe entry is replaced only when the server flags a new safe
                    // version, built from updated.safe_version.
                    MainList.Instance.MainObject._safeEntry = UpdateSafe(updated);
                }
            }
            else
            {
                if (updated.error != null)
                {
                    G.log("Can´t send Updates to the server. ErrorCode:" + updated.error.errorcode + " ErrorMsg:" + updated.error.errormsg);
                    return updated.error.errorcode;
                }else
                {
                    // 0 signals failure without an error object, as in
                    // SendLocalChangesToTheServer.
                    return 0;
                }
            }
            return 1;
        }

        /// <summary>
        /// Builds a fresh SafeEntry from the server's safe_version after an update, merging
        /// deletion lists with the local ones and keeping the local synchronizeActive,
        /// synchronizeFreq and cretedCloudUser; null input gives null.
        /// </summary>
        SafeEntry UpdateSafe(UpdatedCategoryPasswords updated) {
            if (updated != null)
            {
                SafeEntry safeEntry = new SafeEntry();
                safeEntry.safeName = updated.safe_version.safeName;
                safeEntry.safe_id = updated.safe_version.safe_id;
                safeEntry.userID = updated.safe_version.userID;
                safeEntry.version = updated.safe_version.version;
                // As in SynchronizeSafe, Union needs both deletion lists to be non-null.
                safeEntry.deletedItems = MainList.Instance.MainObject._safeEntry.deletedItems.Union(updated.safe_version.deletedItems).ToList();
                safeEntry.deletedCategories = MainList.Instance.MainObject._safeEntry.deletedCategories.Union(updated.safe_version.deletedCategories).ToList();
                safeEntry.synchronizeActive = MainList.Instance.MainObject._safeEntry.synchronizeActive;
                safeEntry.synchronizeFreq = MainList.Instance.MainObject._safeEntry.synchronizeFreq;
                safeEntry.cretedCloudUser = MainList.Instance.MainObject._safeEntry.cretedCloudUser;
                return safeEntry;
            }


            return null;
        
        }
    }
}
