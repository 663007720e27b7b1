/*
 * Keeps identifiers and categories in two static observable collections and saves or reloads them
 * as JSON files under the local application data folder. Both directions pass
 * CryptographyHelper.PASSWORD as the key, encrypting before writing and decrypting after reading.
 * The theme file is plain JSON whose colours become application resources.
 */
using Arawn.Modules.Cryptography;
using Arawn.Modules.Storage.Models;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using Xamarin.Forms;

namespace Arawn.Modules.Storage
{
    public static class StorageHelper
    {
        /// <summary>
        /// Not readonly, so it can be pointed elsewhere before any read or write.
        /// </summary>
        public static string DIRECTORY = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Arawn");
        public const string CATFILE = "categories.json", IDENFILE = "identifiers.json", THEMEFILE = "theme.json";

        public static ObservableCollection<Identifier> IDENTIFIERS = new ObservableCollection<Identifier>();
        public static ObservableCollection<Category> CATEGORIES = new ObservableCollection<Category>();

        public static void SaveDatas()
        {
            // File.WriteAllText throws DirectoryNotFoundException if the folder is missing, so it
            // is created first.
            Directory.CreateDirectory(DIRECTORY);
            Write(IDENFILE, IDENTIFIERS);
            Write(CATFILE, CATEGORIES);
        }

        public static void LoadDatas()
        {
            IDENTIFIERS = Load<Identifier>(IDENFILE);
            CATEGORIES = Load<Category>(CATFILE);

            // Deserializing gives each category its own Identifier copies. Each copy is swapped
            // for the IDENTIFIERS instance with identical JSON, so edits through either list touch
            // one object. IDENTIFIERS must already be loaded. A copy with no match makes First
            // throw InvalidOperationException.
            foreach (Category category in CATEGORIES)
                for (int i = 0; i < category.Identifiers.Count; i++)
                    category.Identifiers[i] = IDENTIFIERS.First(x => JsonConvert.SerializeObject(x) == JsonConvert.SerializeObject(category.Identifiers[i]));
        }

        public static void LoadTheme()
        {
            // With no theme file the background falls back to #FFFFFF; this file is read without
            // decryption.
            foreach (var colour in JsonConvert.DeserializeObject<Dictionary<string, string>>(Read(THEMEFILE) ?? "{'BackgroundColor':'#FFFFFF'}"))
                Application.Current.Resources[colour.Key] = Color.FromHex(colour.Value);
        }

        private static string Read(string file) => File.Exists(Path.Combine(DIRECTORY, file)) ? File.ReadAllText(Path.Combine(DIRECTORY, file)) : null;

        private static ObservableCollection<T> Load<T>(string file) => JsonConvert.DeserializeObject<ObservableCollection<T>>(CryptographyHelper.Decrypt(Read(file), CryptographyHelper.PASSWORD)) ?? new ObservableCollection<T>();

        private static void Write(string file, object datas) => File.WriteAllText(Path.Combine(DIRECTORY, file), CryptographyHelper.Encrypt(JsonConvert.SerializeObject(datas), CryptographyHelper.PASSWORD));
    }
}
