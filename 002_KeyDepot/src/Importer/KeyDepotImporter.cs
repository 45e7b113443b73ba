/*
 * Decrypts a KeyDepot safe file with the given password into a temporary "NewSafeList.xml" in the
 * safe folder. It deserializes that file as the current `MainObject` type and then deletes it,
 * including on a read error. The return value reports whether both decryption and deserialization
 * succeeded.
 */
using System;
using System.IO;
using System.Security;
using System.Xml.Serialization;
using AbSettings;
using KeyDepot.Model;
using KeyDepot.Utils;

namespace KeyDepot.Importer
{
    class KeyDepotImporter
    {
        #region Fields

        string _importFileName;

        #endregion

        public KeyDepotImporter(string xmlFileName)
        {
            _importFileName = xmlFileName;
        }

        bool CheckFileExists()
        {
            return File.Exists(_importFileName);
        }

        public bool CheckFileStructure()
        {
            // Only checks that the file exists; the content is checked when `BeginImport` decrypts
            // it.
            return CheckFileExists();
        }

        public bool BeginImport(SecureString safePassword)
        {
            var safeFolder = AbSettings.G.Sk.GetValue("SafeFolderPath", AbSettings.G.GetAppDataPath() +  @"\Safe\");
            bool success;

            try
            {
                // An exception during decryption is treated the same as a `false` result, as a
                // wrong password.
                success = FileEncryption.DecryptFile(_importFileName, safeFolder + "NewSafeList.xml", safePassword);

            }
            catch (Exception)
            {
                // no true password, so it will fallback in this checking operation 
                success = false;
            }
            // Requiring both the temporary file and `success` sends a failed decryption into the
            // else branch, even if an old "NewSafeList.xml" is left in the folder.
            if (File.Exists(safeFolder + "NewSafeList.xml") && success)
            {
                try
                {
                    
                    // The serializer type comes from the loaded safe's runtime type, so
                    // `MainList.Instance.MainObject` must not be null when this runs.
                    XmlSerializer serializer = new XmlSerializer(MainList.Instance.MainObject.GetType());
                    using (StreamReader reader = new StreamReader(safeFolder + "NewSafeList.xml"))
                    {
                        var alteredSafe = serializer.Deserialize(reader) as MainObject;

                        if (alteredSafe != null)
                        {
                            foreach (var password in alteredSafe._passwordEntries)
                            {
                            }
                        }
                    }
                    
                    // The delete comes after the `using` block, so the reader has already closed
                    // the file.
                    File.Delete(safeFolder + "NewSafeList.xml");

                }
                catch (Exception exception)
                {
                    AbSettings.G.log("LoadPasswordSafe:Can´t read the xml File. Error:" +
                                     exception.GetBaseException());
                    // The decrypted file holds the passwords in plain text, so it goes here too.
                    File.Delete(safeFolder + "NewSafeList.xml");
                    return false;
                }
            }
            else
            {
                AbSettings.G.log("LoadPasswordSafe:Load Safe fails, seems that the password was incorrect.");
                return false;
            }
            return true;
        }
    }
}
