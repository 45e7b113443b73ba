/*
 * Encrypts and decrypts whole files with Rijndael, using a key and IV that Rfc2898DeriveBytes
 * (PBKDF2) derives from the password alone, so DecryptFile given the same password rebuilds them
 * and reverses EncryptFile. Each method reads its entire input into memory, writes the output file
 * and returns true, or logs the exception and returns false.
 */
using System;
using System.Text;
using System.Security.Cryptography;
using System.Windows;
using System.IO;

namespace KeyDepot.Utils
{
    class FileEncryption
    {
        public static bool EncryptFile(String inputFile, String outputFile, System.Security.SecureString safePassword)
        {
            try
            {
                // Derive key and IV from the password
                byte[] pw = Encoding.Unicode.GetBytes(SecureStringUtil.SecureStringToString(safePassword));
                // The salt is the password's UTF-16 bytes, so the same password always yields the
                // same key and IV without stored data; a password under 4 characters gives a salt
                // under 8 bytes, which Rfc2898DeriveBytes rejects, and the method returns false.
                Rfc2898DeriveBytes pdb = new Rfc2898DeriveBytes(SecureStringUtil.SecureStringToString(safePassword), pw);
                RijndaelManaged algo = new RijndaelManaged();
                // With RijndaelManaged defaults this takes 32 key bytes, then the next 16 bytes of
                // the same derived stream as IV; DecryptFile must take them in this same order.
                algo.Key = pdb.GetBytes(algo.KeySize / 8);
                algo.IV = pdb.GetBytes(algo.BlockSize / 8);
                ICryptoTransform transform = algo.CreateEncryptor();

                // Setup file streams to handle input and output.
                using FileStream fsInput = new FileStream(inputFile, FileMode.Open, FileAccess.Read);
                // The whole file is buffered, and the int cast limits inputs to under 2 GB.
                byte[] data = new byte[fsInput.Length];
                fsInput.Read(data, 0, (int)fsInput.Length);
                using FileStream fsEncryptedOutput = new FileStream(outputFile, FileMode.Create, FileAccess.Write);
                using CryptoStream csEncrypt = new CryptoStream(fsEncryptedOutput, transform, CryptoStreamMode.Write);
                csEncrypt.Write(data, 0, (int)fsInput.Length);
                // Writes the final padded block; without it the last part of the ciphertext would
                // be missing.
                csEncrypt.FlushFinalBlock();
                algo.Clear();
                // close all files
                csEncrypt.Close();
                fsInput.Close();
                fsEncryptedOutput.Close();
                return true;
            }
            catch (Exception ex)
            {
                AbSettings.G.log("Can´t encrypt File: " + inputFile + ". Error:" + ex.GetBaseException());
                return false;
            }

        }

        public static bool DecryptFile(String inputFile, String outputFile, System.Security.SecureString safePassword)
        {
            try
            {
                byte[] pw = Encoding.Unicode.GetBytes(SecureStringUtil.SecureStringToString(safePassword));
                Rfc2898DeriveBytes pdb = new Rfc2898DeriveBytes(SecureStringUtil.SecureStringToString(safePassword), pw);
                RijndaelManaged algo = new RijndaelManaged();
                algo.Key = pdb.GetBytes(algo.KeySize / 8);
                algo.IV = pdb.GetBytes(algo.BlockSize / 8);
                ICryptoTransform transform = algo.CreateDecryptor();

                // Setup file streams to handle input and output.
                using FileStream fsInput = new FileStream(inputFile, FileMode.Open, FileAccess.Read);
                using CryptoStream csDecrypt = new CryptoStream(fsInput, transform, CryptoStreamMode.Read);

                // Padding only lengthens data, so the ciphertext length always suffices as buffer:
                // 20 plaintext bytes become 32 encrypted bytes, and bytesRead comes back as 20.
                byte[] result = new byte[fsInput.Length];
                // One Read may stop at a block boundary, so read until the end.
                int bytesRead = csDecrypt.ReadAtLeast(result, result.Length, false);

                using FileStream fileOutput = new FileStream(outputFile, FileMode.Create, FileAccess.Write);
                // Only bytesRead bytes are written, so the unused tail of the buffer never reaches
                // the output; a wrong password normally fails the padding check earlier and ends
                // in the catch.
                fileOutput.Write(result, 0, bytesRead);
                fileOutput.Flush();
                algo.Clear();
                // close all files
                csDecrypt.Close();
                fsInput.Close();
                fileOutput.Close();
                return true;
            }
            catch (Exception ex)
            {
                AbSettings.G.log("Can´t decrypt File: " + inputFile + ". Error:" + ex.GetBaseException());
                return false;
            }
        }
    }
}
