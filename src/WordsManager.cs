/*
 * Loads localized strings from key=value text assets and looks them up by key. TextAssetReader
 * walks the asset's bytes line by line, skipping blank lines and leading control characters, and
 * splits each line at its first equals sign. WordsManager is created lazily on the first lookup
 * and always initialised for ZH_CN, which loads the popup window table from Resources. The static
 * getters pick a table by type and format the stored text with the caller's arguments.
 */
using UnityEngine;
using System.Collections.Generic;

internal class TextAssetReader 
{
    private byte[] mBuffer;
    private int mOffset;

    public TextAssetReader(TextAsset asset)
    {
        mBuffer = asset.bytes;
    }

    private bool canRead 
	{
		// False once mOffset reaches the end of the buffer, or when the asset had no bytes.
		get {  return mBuffer!=null&& mOffset < mBuffer.Length; }
	}

    private string ReadLine (byte[] buffer, int start, int count)
	{
		return System.Text.Encoding.UTF8.GetString(buffer, start, count);
	}

    private string ReadLine()
	{
		int max = mBuffer.Length;
		while (mOffset < max && mBuffer[mOffset] < 32) ++mOffset;
		int end = mOffset;
		
		if (end < max)
		{
			for (; end < max; ++end)
			{
				int val = mBuffer[end];
				
				if (val == '\n' || val == '\r')
					break;
			}
			// end now points one past the terminator; when no terminator was found it is max + 1,
			// so the length below still reaches the last character. For a=1\nb=2, the first call
			// returns a=1 and leaves the offset at 4, and the second returns b=2 and leaves it at
			// 8.
			++end;
			
			string line = ReadLine(mBuffer, mOffset, end - mOffset - 1);
			mOffset = end;
			return line;
		}
		// Only control bytes remained, so the reader is moved to the end and reports nothing more.
		mOffset = max;
		return null;
	}
    // Read all content from one file
    public Dictionary<string, string> Read()
    {
        Dictionary<string, string> _dic = new Dictionary<string, string>();

        char[] splits = new char[] { '=' };
        while (canRead)
        {
            string _line = ReadLine();
			
			if (_line == null) { 
				break;
			}
			
			// Splits into at most two parts, so a value may itself contain an equals sign; with
			// empty entries removed, lines such as key= or =value give one part and are dropped.
			string[] temps = _line.Split(splits, 2, System.StringSplitOptions.RemoveEmptyEntries);
			if (temps.Length == 2)
			{
				string key = temps[0].Trim();
				string val = temps[1].Trim();
                // On a repeated key, the first value is kept and the later one is only logged.
                if (_dic.ContainsKey(key))
                {
                    Debug.LogError("the key is echo in local file!!! please check the key = " + key);
                    continue;
                }

                _dic[key] = val;
			}
        }
        return _dic;
    }
}

public class WordsManager
{
    private Dictionary<string, string> _popupwinDic;
    private Dictionary<string, string> _exceptionDic;
    private Dictionary<string, string> _itemDic;
    
    private static WordsManager _instance = null;

    private WordsManager()
    {
        // Always initialised with ZH_CN.
        Init(LanguageCountryEnum.ZH_CN);
    }

    private static WordsManager GetInstance()
    {
        if(_instance == null)
        {
            _instance = new WordsManager();
        }
        return _instance;
    }

    public enum LanguageCountryEnum
    {
        ZH_CN,
        EN_US
    }
    private void Init(LanguageCountryEnum code)
    {
        _popupwinDic = new Dictionary<string, string>();
        _exceptionDic = new Dictionary<string, string>();
        _itemDic = new Dictionary<string, string>();

        SwitchLocal(code);
    }

    // 0 means chinese ,1 means english
    private void SwitchLocal(LanguageCountryEnum code)
    {
        // means chinese
        if(code == LanguageCountryEnum.ZH_CN)
        {
            _popupwinDic = ReadFile("Local/zh_CN/popupwin");
        }
    }

    private Dictionary<string, string> ReadFile(string path)
    {
        // The path is relative to a Resources folder and has no file extension.
        TextAsset _ta = Resources.Load(path) as TextAsset;
        TextAssetReader _reader = new TextAssetReader(_ta);
        return _reader.Read();
    }

    public enum LanguageEnum
    {
        POPUPWIN,
        EXCEPTION,
        ITEM
    }
	
    private Dictionary<string, string> GetDicByType(LanguageEnum type)
    {
        if(type == LanguageEnum.EXCEPTION)
        {
            return _exceptionDic;
        }
        else if(type == LanguageEnum.POPUPWIN)
        {
            return _popupwinDic;
        }
        else if(type == LanguageEnum.ITEM)
        {
            return _itemDic;
        }
        return null;
    }

    private string GetString(string key, LanguageEnum type)
    {
        Dictionary<string, string> _dic = GetDicByType(type);
        if(_dic == null)
        {
            throw new System.Exception("locale language manager can not find file!!!");
        }
        // Scans the pairs in order and returns the value of the first key that compares equal; it
        // returns null when none does.
        foreach(KeyValuePair<string, string> _valuePair in _dic)
        {
            if(_valuePair.Key.CompareTo(key) == 0)
            {
                return _valuePair.Value;
            }
        }
        return null;
    }

    private string GetString(string key, LanguageEnum type, params object[] args)
    {
        string _localString = GetString(key, type);
        if (_localString == null)
        {
            return string.Empty;
        }
        // A missing key becomes an empty string. Found text goes through string.Format, so
        // {0}-style placeholders take args in order, and a placeholder index beyond the supplied
        // args throws FormatException.
        return string.Format(_localString, args);
    }


    public static string GetGameItem(string key, params object[] args)
    {
        return GetInstance().GetString(key, LanguageEnum.ITEM, args);
    }

    public static string GetPopupwin(string key, params object[] args)
    {
        return GetInstance().GetString(key, LanguageEnum.POPUPWIN, args);
    }

    public static string GetException(string key, params object[] args)
    {
        return GetInstance().GetString(key, LanguageEnum.EXCEPTION, args);
    }
   
}
