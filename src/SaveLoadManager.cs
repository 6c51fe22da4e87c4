/*
 * Static helpers for three jobs: reading text assets from Resources, writing text files in the
 * Unity editor, and loading or saving strings through ES2 with optional encryption. Encrypted data
 * uses the device's unique identifier as its password, so it reads back only where that identifier
 * is the same. A path must be loaded with the same encrypt flag it was saved with.
 */
using System;
using System.IO;
using UnityEngine;
using System.Security.Cryptography;

public class SaveLoadManager
{
    /* load data from resources */
    public static string GetResourcesString(string path)
    {
        string data = string.Empty;
        // If the asset is missing, the cast gives null and reading text throws. The catch then
        // logs the exception and returns an empty string; an asset that is not a TextAsset ends
        // the same way through the failed cast.
        try
        {
            TextAsset textAsset = (TextAsset)Resources.Load(path);
            data = textAsset.text;
            return data;
        }
        catch (Exception ex)
        {
            Debug.LogException(ex);
            return string.Empty;
        }
    }
    /* save data as text to the given path in editor mode ONLY. */
    public static void SaveResourcesString(string data,string path)
    {
        // Only the Windows and macOS editors write the file; every player build just logs an
        // error.
        if (Application.platform == RuntimePlatform.WindowsEditor
            || Application.platform == RuntimePlatform.OSXEditor)
        {
            File.WriteAllText(path, data);
        }
        else
        {
            Debug.LogError("SaveLoadManager.SaveResourcesDataToPath can only be used in editor mode!");
        }
    }

    public static string GetString(string path, bool encrypt)
    {
        string data = string.Empty;
        ES2Settings es2Settings = new ES2Settings();
        if (encrypt)
        {
            es2Settings.encrypt = true;
            es2Settings.encryptionPassword = GetPassword();
        }
        else
        {
            es2Settings.encrypt = false;
        }
        try
        {
            // Only PlayerPrefsException is caught here, so any other exception from ES2 reaches
            // the caller.
            data = ES2.Load<string>(path, es2Settings);
        }
        catch (PlayerPrefsException ex)
        {
            data = string.Empty;
            Debug.LogWarning("can not get persistent data: " + ex.Message);
        }
        return data;
	}
	
	public static void SaveString(string data,string path, bool encrypt)
	{
        Debug.Log("save to path: " + path);
        ES2Settings es2Settings = new ES2Settings();
        if (encrypt)
        {
            es2Settings.encrypt = true;
            es2Settings.encryptionPassword = GetPassword();
        }
        else
        {
            es2Settings.encrypt = false;
        }
        try
        {
            // A caught failure is only logged, so the caller is never told that the save did not
            // happen.
            ES2.Save(data, path, es2Settings);
        }
        catch (PlayerPrefsException ex)
        {
            Debug.LogWarning("can not save persistent data: " + ex.Message);
        }
    }

    /// <summary>
    /// The password is tied to the device identifier, so encrypted files taken to a device with
    /// another identifier cannot be decrypted with it.
    /// </summary>
    private static string GetPassword()
    {
        return SystemInfo.deviceUniqueIdentifier;
    }

    public static bool Exists(string filePath)
    {
        string fullPath = Application.persistentDataPath + filePath; ;

        // ES2 receives filePath exactly as passed in.
        return ES2.Exists(filePath);
    }
}
