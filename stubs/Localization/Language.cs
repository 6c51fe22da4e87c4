// Stand-in for the M2H Localization package (Language, LanguageCode) and its NGUI label components: texts come from Resources/Localization/<sheet>.txt.
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public enum LanguageCode { EN, ZH }

// A sheet is a tab-separated text asset: a header line "KEY<TAB>EN<TAB>ZH", then one line per key.
// A key that the sheet lacks (or whose cell is empty) answers the key itself.
public static class Language
{
    private const string Folder = "Localization/";
    private const string DefaultSheet = "Languages";

    private static LanguageCode current = LanguageCode.EN;
    private static readonly Dictionary<string, Dictionary<string, string>> sheets = new Dictionary<string, Dictionary<string, string>>();

    public static string Get(string key)
    {
        return Get(key, DefaultSheet);
    }

    public static string Get(string key, string sheetTitle)
    {
        string text;
        if (key != null && Sheet(sheetTitle).TryGetValue(key, out text))
            return text;
        return key;
    }

    // The text used as a format string: "{0}", "{1}"... take the arguments.
    public static string Get(string key, params object[] args)
    {
        return string.Format(CultureInfo.InvariantCulture, Get(key), args);
    }

    public static string Get<T>(string key, T arg)
    {
        return string.Format(CultureInfo.InvariantCulture, Get(key), arg);
    }

    public static LanguageCode CurrentLanguage()
    {
        return current;
    }

    public static void SwitchLanguage(LanguageCode code)
    {
        current = code;
        sheets.Clear();
    }

    // The current language's column of a sheet, read once.
    private static Dictionary<string, string> Sheet(string sheetTitle)
    {
        Dictionary<string, string> texts;
        if (sheets.TryGetValue(sheetTitle, out texts))
            return texts;
        texts = new Dictionary<string, string>();
        sheets[sheetTitle] = texts;
        TextAsset asset = Resources.Load(Folder + sheetTitle) as TextAsset;
        if (asset == null || string.IsNullOrEmpty(asset.text))
            return texts;
        string[] lines = asset.text.Replace("\r", "").Split('\n');
        int column = System.Array.IndexOf(lines[0].Split('\t'), current.ToString());
        if (column < 1)
            return texts;
        for (int i = 1; i < lines.Length; i++)
        {
            string[] cells = lines[i].Split('\t');
            if (cells.Length > column && cells[0].Length > 0 && cells[column].Length > 0)
                texts[cells[0]] = cells[column];
        }
        return texts;
    }
}

// M2H's NGUI bridge: shows the text of 'key' on the UILabel beside it.
public class NGUILocalizeM2H : MonoBehaviour
{
    public string key;

    void Start()
    {
        Localize();
    }

    public void Localize()
    {
        UILabel label = GetComponent<UILabel>();
        if (label != null && !string.IsNullOrEmpty(key))
            label.text = Language.Get(key);
    }
}

// The same for labels that are refreshed on a language switch.
public class NGUILocalizeUILabel : MonoBehaviour
{
    public string key;

    void Start()
    {
        ChangeLanguage();
    }

    public void ChangeLanguage()
    {
        UILabel label = GetComponent<UILabel>();
        if (label != null && !string.IsNullOrEmpty(key))
            label.text = Language.Get(key);
    }
}
