/*
 * Encrypts and decrypts strings with Rijndael, deriving both key and IV from the password alone,
 * so the same text and password always give the same Base64 output. CheckPassword tests a password
 * by decrypting the category file and parsing it as JSON. An empty password skips encryption
 * entirely, which is how UserNeedPassword detects an unencrypted file.
 */
using Arawn.Extensions;
using Arawn.Modules.Cryptography.Pages;
using Arawn.Modules.Storage;
using Arawn.Modules.Storage.Models;
using Newtonsoft.Json;
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Arawn.Modules.Cryptography
{
    public static class CryptographyHelper
    {
        /// <summary>
        /// Set by AskPasswordPage after CheckPassword succeeds; it holds the value that was
        /// checked, not the typed digits.
        /// </summary>
        public static string PASSWORD;

        public static string Encrypt(string plainText, string password)
        {
            if (string.IsNullOrEmpty(plainText))
                return "";

            // An empty password leaves the text unchanged, so Encrypt and Decrypt both return
            // their input here.
            if (string.IsNullOrEmpty(password))

                return plainText;

            password = password.Reverse();

            RijndaelManaged algorithm = GetAlgorithm(password);

            byte[] encrypted;

            using (ICryptoTransform transform = algorithm.CreateEncryptor(algorithm.Key, algorithm.IV))
            {
                byte[] bytes = Encoding.UTF8.GetBytes(plainText);

                encrypted = StreamTransform(bytes, transform);
            }

            return Convert.ToBase64String(encrypted);
        }

        public static string Decrypt(string encryptedText, string password)
        {
            if (string.IsNullOrEmpty(encryptedText))
                return "";

            if (string.IsNullOrEmpty(password))
                return encryptedText;

            password = password.Reverse();

            RijndaelManaged algorithm = GetAlgorithm(password);

            byte[] decrypted;

            using (ICryptoTransform transform = algorithm.CreateDecryptor(algorithm.Key, algorithm.IV))
            {
                byte[] bytes = Convert.FromBase64String(encryptedText);

                // With a wrong password the final padding check normally throws a
                // CryptographicException, and text that is not valid Base64 throws a
                // FormatException on the line above.
                decrypted = StreamTransform(bytes, transform);
            }

            return Encoding.UTF8.GetString(decrypted);
        }

        private static RijndaelManaged GetAlgorithm(string password)
        {
            Rfc2898DeriveBytes rfc = new Rfc2898DeriveBytes(password, Encoding.ASCII.GetBytes("SALT_PLACEHOLDER"));

            RijndaelManaged algorithm = new RijndaelManaged();

            // With the default 256-bit key and 128-bit block, the first 32 derived bytes become
            // the key and the next 16 the IV, so these two GetBytes calls must stay in this order.
            algorithm.Key = rfc.GetBytes(algorithm.KeySize / 8);
            algorithm.IV = rfc.GetBytes(algorithm.BlockSize / 8);

            return algorithm;
        }

        private static byte[] StreamTransform(byte[] data, ICryptoTransform transform)
        {
            MemoryStream memoryStream = new MemoryStream();

            // Disposing the CryptoStream writes the final padded block, so memoryStream is read
            // only after the using block ends; ToArray still works once the MemoryStream is
            // closed.
            using (Stream cryptoStream = new CryptoStream(memoryStream, transform, CryptoStreamMode.Write))
            {
                cryptoStream.Write(data, 0, data.Length);
            }

            return memoryStream.ToArray();
        }

        public static async Task DisplayAskPassword(Page ownerPage, AskPasswordPageType asktype)
        {
            await ownerPage.Navigation.PushModalAsync(new AskPasswordPage(ownerPage, asktype), false);
        }

        public static bool CheckPassword(string password)
        {
            if (Directory.Exists(StorageHelper.DIRECTORY))
            {
                if (File.Exists(Path.Combine(StorageHelper.DIRECTORY, StorageHelper.CATFILE)))
                {
                    using (StreamReader sr = new StreamReader(Path.Combine(StorageHelper.DIRECTORY, StorageHelper.CATFILE)))
                    {
                        try
                        {
                            string decrypted = Decrypt(sr.ReadToEnd(), password);

                            JsonConvert.DeserializeObject<ObservableCollection<Category>>(decrypted);

                            return true;
                        }
                        catch (System.Exception)
                        {
                            return false;
                        }
                    }
                }
            }

            // With no directory or no category file, only an empty password passes.
            return string.IsNullOrEmpty(password);
        }

        public static bool UserNeedPassword()
        {
            // An empty password makes Decrypt return the file text unchanged, so this is false
            // only when the file is plain JSON or absent.
            return !CheckPassword("");
        }
    }
}
