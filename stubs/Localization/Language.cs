// Stand-in for M2H Localization package (Language/LanguageCode) + NGUI integration.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
// ---- M2H Localization package (Language / LanguageCode) + its NGUI integration components ----
public static class Language
{
    public static string Get(string key) => throw new System.NotImplementedException();
    public static string Get(string key, string sheetTitle) => throw new System.NotImplementedException();
    public static string Get(string key, params object[] args) => throw new System.NotImplementedException();   // format-args variant (not in stock M2H)
    public static string Get<T>(string key, T arg) => throw new System.NotImplementedException();               // generic format variant (not in stock M2H)
    public static LanguageCode CurrentLanguage() => throw new System.NotImplementedException();
    public static void SwitchLanguage(LanguageCode code) => throw new System.NotImplementedException();
    public static void SwitchLanguage(string langCode) => throw new System.NotImplementedException();
}
public enum LanguageCode { N, EN, ZH }
public class NGUILocalizeM2H : MonoBehaviour
{
    public void Localize() => throw new System.NotImplementedException();
}
public class NGUILocalizeUILabel : MonoBehaviour
{
    public void ChangeLanguage() => throw new System.NotImplementedException();
}

