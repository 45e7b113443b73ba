/*
 * Imports password entries from an older SQLite-based safe into the in-memory MainList model. The
 * safe password is turned into a key string by chaining SHA-1 hashes over its characters. That
 * string is compared with the hash stored in the safe table, and it is also the passphrase for
 * decrypting each Base64 field with Rijndael in CBC mode. ImportEntries walks the pwdata table,
 * looks up address, user name and category in side tables, re-encrypts sensitive fields with
 * SimpleAes under a fresh per-entry salt, and appends them to the current MainObject.
 * CreateNewSafeAndImportOldEntries replaces MainObject with an empty one, sets up user and safe
 * records, then imports and saves; BeginImport imports into whatever MainObject already holds, and
 * both fill the shared _passwordHash field before ImportEntries reads it.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;
using System.Data.SQLite;
using KeyDepot.Model;
using Metsys.Bson;
using KeyDepot.CoreClasses;
using System.Security.Cryptography;
using KeyDepot.Utils;
using System.Security;

namespace KeyDepot.Importer
{
    /// <summary>
    /// This class imports data from a previous version if it was a DalraDex Password Safe
    /// </summary>
    class DalraDexOldImporter
    {
        /// <summary>
        /// Kept as a SecureString and only turned into plain text inside GetCharArray and when the
        /// user hash is computed.
        /// </summary>
        private SecureString _safePassword;
        private string _pathToSqliteDb;
        /// <summary>
        /// Chained hash built by the loops in CreateNewSafeAndImportOldEntries, BeginImport and
        /// Add. It starts as null, and every loop folds its characters onto the current value, so
        /// it only matches a fresh chain the first time it is built.
        /// </summary>
        private string _passwordHash;

        #region Status-Flags
        #endregion

        /// <summary>
        /// Both arguments are validated up front, so the import methods can assume a non-blank path
        /// and a password with at least one character.
        /// </summary>
        public DalraDexOldImporter(String oldSafeFile, SecureString safePassword) {
            if (!String.IsNullOrWhiteSpace(oldSafeFile))
                _pathToSqliteDb = oldSafeFile;
            else
                throw new ApplicationException("Illegale Safe-Path.");

            // An empty SecureString is rejected here; whether the password is correct is only
            // checked later against the stored hash.
            if (safePassword.Length > 0) {
                _safePassword = safePassword;
            }
            else {
                throw new ApplicationException("Safe Password should not be null or empty");
            }
        }

        /// <summary>
        /// This methode will create a new safe and import old entries
        /// </summary>
        public bool CreateNewSafeAndImportOldEntries() {
            // The new safe is protected by the same password the old safe was opened with.
            MainList.Instance.SafePassword = _safePassword;
            // A new safe starts empty, not with the last created or imported one.
            MainList.Instance.MainObject = new MainObject();

            // The user id, safe id and category ids are all freshly generated BSON ObjectIds cast
            // to string, so none of the old database's ids are carried over.
            MainList.Instance.MainObject._userEntry.user_id = (string)ObjectId.NewObjectId();

            // For a password "ab", the chain is SHA1("a") as Base64, then SHA1("b" + that Base64
            // text) as Base64; the final 28-character Base64 string is the passphrase Decrypt
            // uses. This method does not compare it with the stored hash.
            char[] charArray = GetCharArray();
            foreach (char c in charArray)
                _passwordHash = GetHashString(c + _passwordHash);

            String connectionString = "Data Source=" + _pathToSqliteDb;
            using (SQLiteConnection connection = new SQLiteConnection(connectionString)) {
                connection.Open();
                String sql = "SELECT [name], [cloudusername] FROM safe";
                using (SQLiteCommand command = new SQLiteCommand(sql, connection)) {
                    using (SQLiteDataReader sqlRead = command.ExecuteReader()) {
                        // The result of Read is ignored. If the safe table has no row, the
                        // GetString call below throws and the fallback name is used.
                        sqlRead.Read();
                        String safeName;
                        try {
                            safeName = sqlRead.GetString(0);
                            // The cloud user value is only read, never stored, so a failure on
                            // either column falls back to the default name.
                            sqlRead.GetValue(1);
                        } catch (Exception ex) {
                            AbSettings.G.log("Can´t read the Name and the CloudUser from the local DB. Error:" + ex.GetBaseException());
                            safeName = "DalraDexImport";
                        }
                        // The user password is kept only as an HMAC-SHA256 hash with its own new
                        // salt, separate from the per-entry salts used in ImportEntries.
                        MainList.Instance.MainObject._userEntry.salt = SecurityUtil.GetSalt(6);
                        MainList.Instance.MainObject._userEntry.password = SecurityUtil.HashItWithHMACSHA256(SecureStringUtil.SecureStringToString(_safePassword), MainList.Instance.MainObject._userEntry.salt);

                        // Version starts at 0, so every category and entry imported afterwards
                        // gets version 1.
                        MainList.Instance.MainObject._safeEntry.safe_id = (string)ObjectId.NewObjectId();
                        MainList.Instance.MainObject._safeEntry.safeName = safeName;
                        MainList.Instance.MainObject._safeEntry.version = 0;
                        MainList.Instance.ActiveSafeName = safeName;

                        // ImportEntries opens its own connection while this reader is still open.
                        // A false result leaves the partly filled MainObject in place and saves
                        // nothing.
                        if (ImportEntries()) {
                            // The safe file name is the old safe's name plus ".akd". It is written
                            // to settings and the login list before saving, but the view model's
                            // last name is set only after a successful save.
                            AbSettings.G.Sk.SetEntry("LastActiveSafeName", safeName + ".akd");
                            ViewModel.LoginScreenViewModel.Instance.AddSafeName(safeName + ".akd");

                            if (!MainList.Instance.SaveGlobalSafe(false)) {
                                return false;
                            }
                            ViewModel.LoginScreenViewModel.Instance.LastActiveSafeName = safeName + ".akd";
                            return true;
                        } else {
                            return false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns false and logs on any exception. Entries and categories added before the failing
        /// row stay in MainObject.
        /// </summary>
        private bool ImportEntries() {
            try {
                // Because password stays null, the Password= branch below is never taken and the
                // database is opened without a key.
                string password = null; // no pass yet

                String databasePath = _pathToSqliteDb;
                String connect = "Data Source=" + databasePath;
                if (!String.IsNullOrEmpty(password)) {
                    connect = string.Format("Data Source={0};Password={1}", databasePath, password);
                }

                using (SQLiteConnection connection = new SQLiteConnection(connect)) {
                    connection.Open();
                    String sql = "SELECT [id], [password], [title], [comment], [uriid], [userid], [categoryid] FROM pwdata";

                    using (SQLiteCommand command = new SQLiteCommand(sql, connection)) {
                        using SQLiteDataReader dataReader = command.ExecuteReader();
                        int count = 0;
                        while (dataReader.Read()) {

                            // GetString throws on a NULL value, so a NULL in any of the first six
                            // columns ends the whole import; only the category column is checked
                            // for NULL.
                            String id = dataReader.GetString(0);
                            String encPassword = dataReader.GetString(1);
                            String title = dataReader.GetString(2);
                            String comment = dataReader.GetString(3);
                            String uriid = dataReader.GetString(4);
                            String userid = dataReader.GetString(5);
                            String categoryid = "";
                            if (!dataReader.IsDBNull(6))
                                categoryid = dataReader.GetString(6);

                            // Each entry gets its own salt, and that salt is used for every field
                            // re-encrypted below.
                            PasswordEntry newPasswordEntry = new PasswordEntry();
                            newPasswordEntry.passwordsalt = SecurityUtil.GetSalt(6);

                            // Decrypt runs twice per field, once for the test and once for the
                            // value. A field that decrypts to an empty string is left unset rather
                            // than stored.
                            if (!String.IsNullOrEmpty(Decrypt(encPassword, _passwordHash))) {
                                newPasswordEntry.password = SimpleAes.AesEncryption(Decrypt(encPassword, _passwordHash), newPasswordEntry.passwordsalt);
                            }
                            // The title is the only field stored decrypted, as plain name; the
                            // other text fields are re-encrypted with SimpleAes.
                            if (!String.IsNullOrEmpty(Decrypt(title, _passwordHash))) {
                                newPasswordEntry.name = Decrypt(title, _passwordHash);
                            }
                            if (!String.IsNullOrEmpty(Decrypt(comment, _passwordHash))) {
                                newPasswordEntry.comment = SimpleAes.AesEncryption(Decrypt(comment, _passwordHash), newPasswordEntry.passwordsalt);
                            }
                            // Address and user name live in separate tables referenced by id. They
                            // are read over the same open connection with a parameterised query,
                            // and the first match is taken.
                            if (!String.IsNullOrEmpty(uriid)) {
                                //get Domain
                                String sql2 = "SELECT [address] FROM uri WHERE [id] = @id LIMIT 1";
                                using (SQLiteCommand command2 = new SQLiteCommand(sql2, connection)) {
                                    command2.Parameters.AddWithValue("@id", uriid);
                                    using SQLiteDataReader dataReader2 = command2.ExecuteReader();
                                    // If no row matches the id, Read returns false and GetString
                                    // throws, which aborts the import.
                                    dataReader2.Read();
                                    String domain = dataReader2.GetString(0);
                                    if (!String.IsNullOrEmpty(domain)) {
                                        newPasswordEntry.domain = SimpleAes.AesEncryption(Decrypt(domain, _passwordHash), newPasswordEntry.passwordsalt);
                                    }
                                }
                            }
                            if (!String.IsNullOrEmpty(userid)) {
                                //get Username
                                String sql2 = "SELECT [name] FROM user WHERE [id] = @id LIMIT 1";
                                using (SQLiteCommand command2 = new SQLiteCommand(sql2, connection)) {
                                    command2.Parameters.AddWithValue("@id", userid);
                                    using SQLiteDataReader dataReader2 = command2.ExecuteReader();
                                    dataReader2.Read();
                                    String username = dataReader2.GetString(0);
                                    if (!String.IsNullOrEmpty(username)) {
                                        newPasswordEntry.username = SimpleAes.AesEncryption(Decrypt(username, _passwordHash), newPasswordEntry.passwordsalt);
                                    }
                                }
                            }
                            // The category title is decrypted and matched by exact name against
                            // categories already in MainObject, so two old categories with the
                            // same title merge into one.
                            if (categoryid != null && !String.IsNullOrEmpty(categoryid)) {
                                //get Title
                                String sql2 = "SELECT [title] FROM pwcategory WHERE [id] = @id LIMIT 1";
                                using (SQLiteCommand command2 = new SQLiteCommand(sql2, connection)) {
                                    command2.Parameters.AddWithValue("@id", categoryid);
                                    using SQLiteDataReader dataReader2 = command2.ExecuteReader();
                                    dataReader2.Read();
                                    String encCategoryname = dataReader2.GetString(0);
                                    if (encCategoryname != null && !String.IsNullOrEmpty(encCategoryname)) {
                                        newPasswordEntry.category_name = Decrypt(encCategoryname, _passwordHash);
                                        // SingleOrDefault throws if MainObject already holds two
                                        // categories with this name, which ends the import through
                                        // the catch below.
                                        CategoryEntry categoryAlreadyThere = MainList.Instance.MainObject._categoryEntries.SingleOrDefault(x => x.category_name == newPasswordEntry.category_name);

                                        // For an existing category, only its entry counter is
                                        // raised; its version and position stay as they are.
                                        if (categoryAlreadyThere != null) {
                                            newPasswordEntry.category_id = categoryAlreadyThere.category_id;
                                            newPasswordEntry.category_name = categoryAlreadyThere.category_name;
                                            categoryAlreadyThere.passwordEntries++;
                                        }
                                        else {
                                            CategoryEntry newEntry = new CategoryEntry();
                                            // A new category takes the next position: with two
                                            // categories present, it gets position 3.
                                            newEntry.version = MainList.Instance.MainObject._safeEntry.version + 1;
                                            newEntry.category_id = (string)ObjectId.NewObjectId();
                                            newEntry.category_name = Decrypt(encCategoryname, _passwordHash);
                                            newEntry.passwordEntries = 1;
                                            newEntry.safe_id = MainList.Instance.MainObject._safeEntry.safe_id;
                                            newEntry.position = MainList.Instance.MainObject._categoryEntries.Count() + 1;

                                            newPasswordEntry.category_id = newEntry.category_id;
                                            newPasswordEntry.category_name = newEntry.category_name;

                                            // Marks the safe as changed so the added category is
                                            // treated as a local change.
                                            MainList.Instance.MainObject._safeEntry.localChange = true;
                                            MainList.Instance.MainObject._categoryEntries.Add(newEntry);
                                        }
                                    }
                                }
                            }
                            else {
                                // An entry without a category gets an empty id rather than null.
                                newPasswordEntry.category_id = "";
                            }

                            // Rows whose title decrypts to nothing or whitespace are dropped;
                            // their already decrypted fields are discarded.
                            if (!String.IsNullOrWhiteSpace(newPasswordEntry.name)){
                                newPasswordEntry.password_id = (string)ObjectId.NewObjectId();
                                newPasswordEntry.safe_id = MainList.Instance.MainObject._safeEntry.safe_id;
                                newPasswordEntry.version = MainList.Instance.MainObject._safeEntry.version + 1;

                                MainList.Instance.MainObject._passwordEntries.Add(newPasswordEntry);

                                count++;
                            }                            
                        }
                    }
                }
                // Reached only when every row was read; true does not mean any entry was added.
                return true;
            } catch (Exception ex) {
                // GetBaseException reports the innermost cause, for example the cryptographic
                // error from Decrypt.
                AbSettings.G.log("DalraDex Import fails. Error:" + ex.GetBaseException());
                return false;
            }
        }

        /// <summary>
        /// Imports into the current MainObject without creating a safe, and only after the chained
        /// hash matches the one stored in the safe table.
        /// </summary>
        public bool BeginImport(){
            char[] charArray = GetCharArray();

            foreach (char c in charArray)
                _passwordHash = GetHashString(c + _passwordHash);

            // Mismatching hash returns false before any entry is read.
            if (!CheckHashString())
            {
                return false;
            }

            if (ImportEntries())
                return true;   
            else 
                return false;
        }

        /// <summary>
        /// Adds one character to the chain in the same way as the loops elsewhere.
        /// </summary>
        private void Add(char c)
        {
            _passwordHash = GetHashString(c + _passwordHash);
        }

        /// <summary>
        /// Returns a 28-character Base64 string, the encoding of a 20-byte SHA-1 digest of the
        /// UTF-8 text.
        /// </summary>
        private static string GetHashString(string plainText)
        {
            byte[] data = Encoding.UTF8.GetBytes(plainText);

            SHA1 sha1 = new SHA1CryptoServiceProvider();
            byte[] result = sha1.ComputeHash(data);
            return Convert.ToBase64String(result);
        }

        /// <summary>
        /// Decrypts a Base64 Rijndael-CBC ciphertext whose key is derived from the passphrase with
        /// PasswordDeriveBytes, using the given hash name and iteration count. Every caller passes
        /// only cipherText and password, so all other parameters keep their defaults.
        /// </summary>
        private static string Decrypt(string cipherText,
                                     string password,
                                     string salt = "Encoding.UTF8.GetBytes(salt)",
                                     string hashAlgorithm = "SHA1",
                                     int passwordIterations = 2,
                                     string initialVector = "OFRna73m*aze01xY",
                                     int keySize = 256)
        {
            if (cipherText == null)
            {
                // A null field reaching here aborts the current import through the caller's catch.
                throw new ArgumentNullException("cipherText");
            }

            // Convert strings defining encryption key characteristics into byte
            // arrays. Let us assume that strings only contain ASCII codes.
            // If strings include Unicode characters, use Unicode, UTF7, or UTF8 
            // encoding.
            byte[] initialVectorBytes = Encoding.UTF8.GetBytes(initialVector);
            // The salt bytes are the UTF-8 bytes of the salt string, so the same key is derived
            // for every field from a given passphrase.
            byte[] saltValueBytes = Encoding.UTF8.GetBytes(salt);

            // Convert our ciphertext into a byte array.
            byte[] cipherTextBytes = Convert.FromBase64String(cipherText);

            // First, we must create a password, from which the key will be
            // derived. This password will be generated from the specified
            // passphrase and salt value. The password will be created using
            // the specified hash algorithm. Password creation can be done in
            // several iterations.
            PasswordDeriveBytes derivedPassword = new PasswordDeriveBytes(
                                                            password,
                                                            saltValueBytes,
                                                            hashAlgorithm,
                                                            passwordIterations);

            // Use the password to generate pseudo-random bytes for the encryption
            // key. Specify the size of the key in bytes (instead of bits).
            byte[] keyBytes = derivedPassword.GetBytes(keySize / 8);

            // Create uninitialized Rijndael encryption object.
            RijndaelManaged symmetricKey = new RijndaelManaged();

            // It is reasonable to set encryption mode to Cipher Block Chaining
            // (CBC). Use default options for other symmetric key parameters.
            symmetricKey.Mode = CipherMode.CBC;

            // Generate decryptor from the existing key bytes and initialization 
            // vector. Key size will be defined based on the number of the key 
            // bytes.
            byte[] plainTextBytes = new byte[cipherTextBytes.Length];
            // The plaintext buffer is as long as the ciphertext because padding makes the
            // plaintext shorter; byteCount records how much of it is real data.
            int byteCount = 0;
            // Any decryption error, for example from a wrong key that produces bad padding, is
            // held here so the key object can still be cleared before it is rethrown.
            Exception exception = null;

            // RijndaelManaged defaults to a 128-bit block, so the IV bytes must be 16 long; the
            // key length follows from keyBytes, which is 256 / 8 = 32 bytes.
            using (ICryptoTransform decryptor = symmetricKey.CreateDecryptor(
                                                             keyBytes,
                                                             initialVectorBytes))
            {
                // Define memory stream which will be used to hold encrypted data.
                using (MemoryStream memoryStream = new MemoryStream(cipherTextBytes))
                {
                    // Define cryptographic stream (always use Read mode for decryption).
                    using (CryptoStream cryptoStream = new CryptoStream(memoryStream, decryptor, CryptoStreamMode.Read))
                    {
                        // With throwOnEndOfStream set to false, ReadAtLeast returns the number of
                        // bytes actually produced instead of throwing when the stream ends early.
                        try
                        {
                            // Start decrypting.
                            // One Read may stop at a block boundary, so read until the end.
                            byteCount = cryptoStream.ReadAtLeast(plainTextBytes, plainTextBytes.Length, false);
                        }
                        catch (Exception ex)
                        {
                            // Only the first and only read is captured; the streams are still
                            // closed normally below.
                            exception = ex;
                        }

                        // The using blocks would also dispose these streams, so the explicit Close
                        // calls change nothing about the result.
                        memoryStream.Close();
                        cryptoStream.Close();
                    }
                }
            }

            // A good practice to clear arrays which might contain sensitive data.
            symmetricKey.Clear();

            // Rethrow the exception if decrypting failed.
            if (exception != null)
                throw exception;

            // Convert decrypted data into a string. 
            string plainText = Encoding.UTF8.GetString(plainTextBytes, 0, byteCount);

            // Only the first byteCount bytes are decoded, so trailing zero bytes from the buffer
            // never reach the string.
            return plainText;
        }

        /// <summary>
        /// Compares _passwordHash with the [password] value of the first safe row using ordinal,
        /// case-sensitive Equals; an empty safe table makes GetString throw.
        /// </summary>
        private bool CheckHashString()
        {
            String databasePath = _pathToSqliteDb;
            // An empty Password= makes the provider ask for an encryption key.
            String connect = "Data Source=" + databasePath;

            using (SQLiteConnection connection = new SQLiteConnection(connect))
            {
                connection.Open();
                // LIMIT 1 means only the first safe row is checked, even if the table holds more.
                String sql = "SELECT [password] FROM safe LIMIT 1";
                using (SQLiteCommand command = new SQLiteCommand(sql, connection))
                {
                    SQLiteDataReader dataReader = command.ExecuteReader();
                    dataReader.Read();
                    String pwHash = dataReader.GetString(0);

                    // Throws if _passwordHash is still null, which happens when no chain loop has
                    // run first.
                    if (_passwordHash.Equals(pwHash))
                        return true;
                }
            }
            return false;
        }
        
        /// <summary>
        /// Same check as the parameterless overload, but with a hash computed by the caller, so the
        /// shared _passwordHash field is neither read nor changed.
        /// </summary>
        private bool CheckHashString(String calcPasswordHash)
        {
            String databasePath = _pathToSqliteDb;
            // An empty Password= makes the provider ask for an encryption key.
            String connect = "Data Source=" + databasePath;

            using (SQLiteConnection connection = new SQLiteConnection(connect))
            {
                connection.Open();
                String sql = "SELECT [password] FROM safe LIMIT 1";
                using (SQLiteCommand command = new SQLiteCommand(sql, connection))
                {
                    SQLiteDataReader dataReader = command.ExecuteReader();
                    dataReader.Read();
                    String pwHash = dataReader.GetString(0);

                    if (calcPasswordHash.Equals(pwHash))
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Checks the password without touching _passwordHash, so it can run before
        /// CreateNewSafeAndImportOldEntries or BeginImport. A missing table, empty row or other
        /// error is logged and reported as a wrong password.
        /// </summary>
        public bool CheckPasswordForSafe() {
            try {
                char[] charArray = GetCharArray();
                // Starting from "" gives the same chain as starting from null, because
                // concatenating null adds nothing.
                String nextHashString = "";
                foreach (char c in charArray)
                    nextHashString = GetHashString(c + nextHashString);

                // For a password "ab" this compares Base64(SHA1("b" + Base64(SHA1("a")))) with the
                // stored value.
                if (CheckHashString(nextHashString)) {
                    return true;
                }
                else {
                    return false;  
                }

            } catch (Exception ex) {
                // Any exception, including one from opening the database, ends here and yields
                // false.
                AbSettings.G.log("Can´t Check the password for the safe, seems that the safe is not valid. Error:" + ex.GetBaseException());
                return false;    
            }                       
        }

        /// <summary>
        /// Every caller runs the chained hash over this array in order from first to last
        /// character, so the order of characters decides the resulting hash.
        /// </summary>
        private char[] GetCharArray() {
            // Turn the secure string back into plain text and return its characters.
            string originalString = SecureStringUtil.SecureStringToString(_safePassword);
            return originalString.ToCharArray();
        }
    }
}
