// Stand-in for Easy Save 2 - ES2 (Moodkie).
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
// ---- Easy Save 2 (Moodkie Interactive), global namespace ----
public class ES2
{
    public static bool Exists(string path) => throw new System.NotImplementedException();
    public static bool Exists(string path, ES2Settings settings) => throw new System.NotImplementedException();
    public static void Save<T>(T param, string path) => throw new System.NotImplementedException();
    public static void Save<T>(T param, string path, ES2Settings settings) => throw new System.NotImplementedException();
    public static void Save<T>(List<T> param, string path, ES2Settings settings) => throw new System.NotImplementedException();
    public static void Save<TKey, TValue>(Dictionary<TKey, TValue> param, string path, ES2Settings settings) => throw new System.NotImplementedException();
    public static T Load<T>(string path) => throw new System.NotImplementedException();
    public static T Load<T>(string path, ES2Settings settings) => throw new System.NotImplementedException();
    public static List<T> LoadList<T>(string path, ES2Settings settings) => throw new System.NotImplementedException();
    public static Dictionary<TKey, TValue> LoadDictionary<TKey, TValue>(string path, ES2Settings settings) => throw new System.NotImplementedException();
    public static void Delete(string path) => throw new System.NotImplementedException();
    public static void DeleteDefaultFolder() => throw new System.NotImplementedException();
}
public class ES2Settings
{
    public ES2Settings() => throw new System.NotImplementedException();
    public bool encrypt;
    public string encryptionPassword;
}

