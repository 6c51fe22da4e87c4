// Stand-in for Easy Save 2 (ES2, ES2Settings): a real file store. "path?tag=name" addresses one value in a file that holds many tags; each value is kept as JSON, AES-encrypted with a key derived from the password when the settings ask for it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

public class ES2
{
    public static bool Exists(string path)
    {
        return Exists(path, new ES2Settings());
    }

    /// <summary>Without a tag: does the file exist. With a tag: does the file hold that tag.</summary>
    public static bool Exists(string path, ES2Settings settings)
    {
        string tag;
        string file = FilePath(path, out tag);
        if (tag == null)
            return File.Exists(file);
        return File.Exists(file) && ReadFile(file)[tag] != null;
    }

    public static void Save<T>(T param, string path, ES2Settings settings)
    {
        Write(ToToken(param), path, settings);
    }

    public static void Save<T>(List<T> param, string path, ES2Settings settings)
    {
        Write(ToToken(param), path, settings);
    }

    public static void Save<TKey, TValue>(Dictionary<TKey, TValue> param, string path, ES2Settings settings)
    {
        Write(ToToken(param), path, settings);
    }

    public static T Load<T>(string path, ES2Settings settings)
    {
        return Read(path, settings).ToObject<T>();
    }

    public static List<T> LoadList<T>(string path, ES2Settings settings)
    {
        return Read(path, settings).ToObject<List<T>>();
    }

    public static Dictionary<TKey, TValue> LoadDictionary<TKey, TValue>(string path, ES2Settings settings)
    {
        return Read(path, settings).ToObject<Dictionary<TKey, TValue>>();
    }

    /// <summary>Deletes the default save folder (Application.persistentDataPath) with everything in it.</summary>
    public static void DeleteDefaultFolder()
    {
        if (Directory.Exists(Application.persistentDataPath))
            Directory.Delete(Application.persistentDataPath, true);
    }

    // A value saved without a tag is kept under this one, and saving it replaces the whole file.
    private const string NoTag = "";
    private const int Iterations = 1000;

    private static string FilePath(string path, out string tag)
    {
        tag = null;
        int query = path.IndexOf('?');
        if (query >= 0)
        {
            foreach (string part in path.Substring(query + 1).Split('&'))
            {
                if (part.StartsWith("tag="))
                    tag = part.Substring(4);
            }
            path = path.Substring(0, query);
        }
        return Path.IsPathRooted(path) ? path : Path.Combine(Application.persistentDataPath, path);
    }

    private static JToken ToToken(object value)
    {
        return value == null ? JValue.CreateNull() : JToken.FromObject(value);
    }

    private static JObject ReadFile(string file)
    {
        return JObject.Parse(File.ReadAllText(file));
    }

    private static void Write(JToken value, string path, ES2Settings settings)
    {
        string tag;
        string file = FilePath(path, out tag);
        JObject content = tag != null && File.Exists(file) ? ReadFile(file) : new JObject();
        JObject entry = new JObject();
        if (settings.encrypt)
            entry["encrypted"] = Encrypt(value.ToString(Formatting.None), settings.encryptionPassword);
        else
            entry["value"] = value;
        content[tag ?? NoTag] = entry;
        string folder = Path.GetDirectoryName(file);
        if (!string.IsNullOrEmpty(folder))
            Directory.CreateDirectory(folder);
        File.WriteAllText(file, content.ToString(Formatting.Indented));
    }

    // Throws PlayerPrefsException when the file or tag is missing or the password does not open the value.
    private static JToken Read(string path, ES2Settings settings)
    {
        string tag;
        string file = FilePath(path, out tag);
        if (!File.Exists(file))
            throw new PlayerPrefsException("ES2: no file " + file);
        JObject entry = ReadFile(file)[tag ?? NoTag] as JObject;
        if (entry == null)
            throw new PlayerPrefsException("ES2: no tag '" + tag + "' in " + file);
        if (entry["encrypted"] == null)
            return entry["value"];
        if (!settings.encrypt)
            throw new PlayerPrefsException("ES2: tag '" + tag + "' in " + file + " is encrypted");
        return JToken.Parse(Decrypt((string)entry["encrypted"], settings.encryptionPassword, file));
    }

    // AES-GCM with a key made from the password by PBKDF2; stored as base64 of salt, nonce, tag and cipher text.
    private static string Encrypt(string text, string password)
    {
        byte[] plain = Encoding.UTF8.GetBytes(text);
        byte[] salt = RandomNumberGenerator.GetBytes(16);
        byte[] nonce = RandomNumberGenerator.GetBytes(12);
        byte[] check = new byte[16];
        byte[] cipher = new byte[plain.Length];
        using (var aes = new AesGcm(Key(password, salt), check.Length))
            aes.Encrypt(nonce, plain, cipher, check);
        byte[] all = new byte[salt.Length + nonce.Length + check.Length + cipher.Length];
        salt.CopyTo(all, 0);
        nonce.CopyTo(all, 16);
        check.CopyTo(all, 28);
        cipher.CopyTo(all, 44);
        return Convert.ToBase64String(all);
    }

    private static string Decrypt(string stored, string password, string file)
    {
        byte[] all = Convert.FromBase64String(stored);
        byte[] salt = all[0..16];
        byte[] plain = new byte[all.Length - 44];
        try
        {
            using (var aes = new AesGcm(Key(password, salt), 16))
                aes.Decrypt(all[16..28], all[44..], all[28..44], plain);
        }
        catch (CryptographicException)
        {
            throw new PlayerPrefsException("ES2: wrong password for " + file);
        }
        return Encoding.UTF8.GetString(plain);
    }

    private static byte[] Key(string password, byte[] salt)
    {
        return Rfc2898DeriveBytes.Pbkdf2(password ?? string.Empty, salt, Iterations, HashAlgorithmName.SHA256, 32);
    }
}

public class ES2Settings
{
    public bool encrypt;
    public string encryptionPassword;
}
