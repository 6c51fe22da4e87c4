/*
 * Static facade over the ES2 save library for encrypted strings, ints, string lists and string
 * dictionaries, kept either per account or in shared files. Each public static method forwards to
 * a lazily created single instance. That instance's private method turns encryption on, gets the
 * password from GetPassWord, builds a path, and then saves, loads or checks existence. Account
 * paths add the account name as a folder, while common paths leave it out. Every operation goes
 * through GetPassWord first, so each one also checks, and may rewrite, the stored password file
 * before it touches its own data.
 */
using UnityEngine;
using System.Collections.Generic;



public class EasySaveManager
{
    public EasySaveManager()
    {

    }
    private static EasySaveManager _instance = null;
    /// <summary>
    /// Created on first use and then reused for every later call; the constructor does no work, so
    /// it does not matter which static method runs first.
    /// </summary>
    public static EasySaveManager GetInstance()
    {
        if (_instance == null)
        {
            _instance = new EasySaveManager();
        }
        return _instance;
    }

    // 生成account的ES存儲地址
    private string SwitchToInfoFileAddress(string _acc, string _fileName, string tag)
    {

        // Builds persistentDataPath, then the platform folder, the account and the file name with
        // a .bytes extension, then the tag as the ?tag= part. For example, account u1, file Info
        // and tag coin on Android give persistentDataPath/Resources/u1/Info.bytes?tag=coin.
        string rs = string.Empty;
        // An empty account logs an error and returns the empty string instead of a path.
        if (_acc == string.Empty) { Debug.LogError("Null Account!"); return rs; }

        if ((Application.platform == RuntimePlatform.WindowsEditor) || (Application.platform == RuntimePlatform.OSXEditor))
        {
            rs = Application.persistentDataPath + "/Resources/" + _acc + "/" + _fileName + ".bytes?tag=" + tag;
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            rs = Application.persistentDataPath + "/Resources/" + _acc + "/" + _fileName + ".bytes?tag=" + tag;
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            // Only iPhone builds use the Raw folder; the editors, Android and every other platform
            // share the Resources layout.
            rs = Application.persistentDataPath + "/Raw/" + _acc + "/" + _fileName + ".bytes?tag=" + tag;
        }
        else
        {
            rs = Application.persistentDataPath + "/Resources/" + _acc + "/" + _fileName + ".bytes?tag=" + tag;
        }
        return rs;

    }
    //生成通用的ES存儲地址
	private string SwitchToCommonFileAddress(string _fileName, string tag)
	{

		// Uses the same layout as the account path without the account folder; for example, file
		// CommonInfo with tag NewPassWord gives
		// persistentDataPath/Resources/CommonInfo.bytes?tag=NewPassWord on any platform other than
		// iPhone. Only WindowsEditor is named, but the final branch gives the OSX editor the same
		// Resources path.
		string rs = string.Empty;

		if (Application.platform == RuntimePlatform.WindowsEditor)
		{
			rs = Application.persistentDataPath + "/Resources/" + _fileName + ".bytes?tag=" + tag;
		}
		else if (Application.platform == RuntimePlatform.Android)
		{
			rs = Application.persistentDataPath + "/Resources/" + _fileName + ".bytes?tag=" + tag;
		}
		else if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			rs = Application.persistentDataPath + "/Raw/" + _fileName + ".bytes?tag=" + tag;
		}
		else
		{
			rs = Application.persistentDataPath + "/Resources/" + _fileName + ".bytes?tag=" + tag;
		}
		return rs;

	}

    /// <summary>
    /// Returns the device's unique identifier as the encryption password. It also keeps a copy of
    /// that identifier in the common password file, encrypted with the identifier itself.
    /// </summary>
    private string GetPassWord()
    {
        string _passWord = SystemInfo.deviceUniqueIdentifier;
        string _passWordFile = SwitchToCommonFileAddress("password", "password");


        ES2Settings _pwSetting = new ES2Settings();
        _pwSetting.encrypt = true;
        _pwSetting.encryptionPassword = _passWord;

        if (ES2.Exists(_passWordFile, _pwSetting))
        {
            string _passWordRe = string.Empty;
            // A load that throws PlayerPrefsException leaves the empty string, which then takes
            // the mismatch branch below; other exception types are not caught here.
            try { _passWordRe = ES2.Load<string>(_passWordFile, _pwSetting); } catch (PlayerPrefsException) { }
            if (_passWordRe == _passWord)
            {
                return _passWord;
            }
            else
            {
                // On a mismatch, the file is rewritten with the current identifier and
                // CommonInfo/NewPassWord is set to 1. That nested save calls GetPassWord again,
                // but by then the stored copy matches, so the nesting stops after one level.
                ES2.Save(_passWord, _passWordFile, _pwSetting);

                EasySaveManager.SaveCommonString("1", FileEnum.CommonInfo.ToString(), "NewPassWord");
                return _passWord;
            }
        }
        else
        {
            // No password file yet, so it is created with the current identifier.
            ES2.Save(_passWord, _passWordFile, _pwSetting);
            return _passWord;
        }
    }



    /// <summary>
    /// The public wrappers only forward to the single instance: account-scoped calls need a
    /// non-empty account, and the Common variants read and write shared files with no account
    /// folder.
    /// </summary>
    public static void SaveString(string str, string _acc, string _fileName, string tag)
    {
        GetInstance().SavingString(str, _acc, _fileName, tag);
    }

    public static string LoadString(string _acc, string _fileName, string tag)
    {
        return GetInstance().GetString(_acc, _fileName, tag);
    }

    public static void SaveCommonString(string str, string _fileName, string tag)
    {
        GetInstance().SavingCommonString(str, _fileName, tag);
    }

    public static string LoadCommonString(string _fileName, string tag)
    {
        return GetInstance().GetCommonString(_fileName, tag);
    }

    public static void SaveInt(int _int, string _acc, string _fileName, string tag)
    {
        GetInstance().SavingInt(_int, _acc, _fileName, tag);
    }

    public static int LoadInt(string _acc, string _fileName, string tag)
    {
        return GetInstance().GetInt(_acc, _fileName, tag);
    }

	public static void SaveCommonStringList(List<string> strList, string _fileName, string tag)
	{
		GetInstance().SavingCommonStringList(strList, _fileName, tag);
	}
	
	public static List<string> LoadCommonStringList(string _fileName, string tag)
	{
		return GetInstance().GetCommonStringList(_fileName, tag);
	}

    public static void SaveDic(Dictionary<string, string> _dic, string _acc, string _fileName, string tag)
    {
        GetInstance().SavingDic(_dic, _acc, _fileName, tag);
    }

    public static Dictionary<string, string> LoadDic(string _acc, string _fileName, string tag)
    {
        return GetInstance().GetDic(_acc, _fileName, tag);
    }

	public static void SaveCommomDic(Dictionary<string, string> _dic, string _fileName, string tag)
	{
		GetInstance().SavingCommomDic(_dic, _fileName, tag);
	}

	public static Dictionary<string, string> LoadCommonDic(string _fileName, string tag)
	{
		return GetInstance().GetCommonDic(_fileName, tag);
	}

    /// <summary>
    /// Worth calling before LoadInt, LoadDic and the list and dictionary loads, because those do
    /// not catch errors.
    /// </summary>
    public static bool IsInfoExist(string _acc, string _fileName, string tag)
    {
        return GetInstance().InfoFileExist(_acc, _fileName, tag);
    }

	public static bool IsCommonInfoExist(string _fileName, string tag)
	{
		return GetInstance().CommonFileExist(_fileName, tag);
	}


    private void SavingString(string str, string _acc, string _fileName, string tag)
    {
        ES2Settings _setting = new ES2Settings();
        _setting.encrypt = true;
        // The password is fetched on every call, so each save and load also reads, and perhaps
        // rewrites, the password file.
        _setting.encryptionPassword = GetPassWord();

        try
        {
            string _address = SwitchToInfoFileAddress(_acc, _fileName, tag);
            ES2.Save(str, _address, _setting);
        }
        catch (PlayerPrefsException _ex)
        {
            // Only PlayerPrefsException becomes a warning; the caller gets no signal that the save
            // did not happen.
            Debug.LogWarning("Can Not Save : " + _ex.Message);
        }
    }
    private string GetString(string _acc, string _fileName, string tag)
    {

        ES2Settings _setting = new ES2Settings();
        _setting.encrypt = true;
        _setting.encryptionPassword = GetPassWord();

        try
        {
            string _str = string.Empty;
            string _address = SwitchToInfoFileAddress(_acc, _fileName, tag);
            _str = ES2.Load<string>(_address, _setting);

            return _str;
        }
        catch (PlayerPrefsException)
        {
            // A PlayerPrefsException on load returns an empty string, so an empty result covers
            // both a failed load and a stored empty value.
            return string.Empty;
        }
    }

    private void SavingCommonString(string str, string _fileName, string tag)
    {
        ES2Settings _setting = new ES2Settings();
        _setting.encrypt = true;
        _setting.encryptionPassword = GetPassWord();

        try
        {
            string _address = SwitchToCommonFileAddress(_fileName, tag);
            ES2.Save(str, _address, _setting);
        }
        catch (PlayerPrefsException _ex)
        {
            Debug.LogWarning("Can Not Save : " + _ex.Message);
        }
    }
    private string GetCommonString(string _fileName, string tag)
    {
        ES2Settings _setting = new ES2Settings();
        _setting.encrypt = true;
        _setting.encryptionPassword = GetPassWord();

        try
        {
            string _str = string.Empty;
            string _address = SwitchToCommonFileAddress(_fileName, tag);
            _str = ES2.Load<string>(_address, _setting);

            return _str;
        }
        catch (PlayerPrefsException)
        {
            return string.Empty;
        }
    }

    private void SavingInt(int _int, string _acc, string _fileName, string tag)
    {
        ES2Settings _setting = new ES2Settings();
        _setting.encrypt = true;
        _setting.encryptionPassword = GetPassWord();


        try
        {
            string _address = SwitchToInfoFileAddress(_acc, _fileName, tag);
            ES2.Save(_int, _address, _setting);
        }
        catch (PlayerPrefsException _ex)
        {
            Debug.LogWarning("Can Not Save : " + _ex.Message);
        }
    }
    private int GetInt(string _acc, string _fileName, string tag)
    {
        ES2Settings _setting = new ES2Settings();
        _setting.encrypt = true;
        _setting.encryptionPassword = GetPassWord();

        int _int = 0;
        string _address = SwitchToInfoFileAddress(_acc, _fileName, tag);

        // There is no catch here, unlike GetString, so any exception from ES2.Load reaches the
        // caller instead of returning 0.
        _int = ES2.Load<int>(_address, _setting);

        return _int;
    }
	
	private void SavingCommonStringList(List<string> strList, string _fileName, string tag)
	{
		ES2Settings _setting = new ES2Settings();
		_setting.encrypt = true;
		_setting.encryptionPassword = GetPassWord();
		
		try
		{
			string _address = SwitchToCommonFileAddress(_fileName, tag);
			// The generic argument is the element type, so the list is written as a list and must
			// be read back with LoadList<string>, as GetCommonStringList does.
			ES2.Save<string>(strList, _address, _setting);
		}
		catch (PlayerPrefsException _ex)
		{
			Debug.LogWarning("Can Not Save : " + _ex.Message);
		}
	}
	private List<string> GetCommonStringList(string _fileName, string tag)
	{
		ES2Settings _setting = new ES2Settings();
		_setting.encrypt = true;
		_setting.encryptionPassword = GetPassWord();
		
		List<string> _strList = new List<string>();
		string _address = SwitchToCommonFileAddress(_fileName, tag);
		
		// The empty list created above is replaced by whatever LoadList returns; exceptions are
		// not caught.
		_strList = ES2.LoadList<string>(_address, _setting);
		
		return _strList;
	}

    private List<Dictionary<string, string>> GetListDic(string _acc, string _fileName, string tag)
    {
        ES2Settings _setting = new ES2Settings();
        _setting.encrypt = true;
        _setting.encryptionPassword = GetPassWord();

        List<Dictionary<string, string>> _dicList = new List<Dictionary<string, string>>();
        string _address = SwitchToInfoFileAddress(_acc, _fileName, tag);

        _dicList = ES2.LoadList<Dictionary<string, string>>(_address, _setting);
        return _dicList;
    }
    private void SavingListDic(List<Dictionary<string, string>> _dicList, string _acc, string _fileName, string tag)
    {
        ES2Settings _setting = new ES2Settings();
        _setting.encrypt = true;
        _setting.encryptionPassword = GetPassWord();

        try
        {
            string _address = SwitchToInfoFileAddress(_acc, _fileName, tag);
            ES2.Save<Dictionary<string, string>>(_dicList, _address, _setting);
        }
        catch (PlayerPrefsException _ex)
        {
            Debug.LogWarning("Can Not Save : " + _ex.Message);
        }
    }

    private List<Dictionary<string, string>> GetCommonListDic(string _fileName, string tag)
    {
        ES2Settings _setting = new ES2Settings();
        _setting.encrypt = true;
        _setting.encryptionPassword = GetPassWord();

        List<Dictionary<string, string>> _dicList = new List<Dictionary<string, string>>();
        string _address = SwitchToCommonFileAddress(_fileName, tag);

        _dicList = ES2.LoadList<Dictionary<string, string>>(_address, _setting);
        return _dicList;
    }
    private void SavingCommonListDic(List<Dictionary<string, string>> _dicList, string _fileName, string tag)
    {
        ES2Settings _setting = new ES2Settings();
        _setting.encrypt = true;
        _setting.encryptionPassword = GetPassWord();

        try
        {
            string _address = SwitchToCommonFileAddress(_fileName, tag);
            ES2.Save<Dictionary<string, string>>(_dicList, _address, _setting);
        }
        catch (PlayerPrefsException _ex)
        {
            Debug.LogWarning("Can Not Save : " + _ex.Message);
        }
    }

    private Dictionary<string, string> GetDic(string _acc, string _fileName, string tag)
    {
        ES2Settings _setting = new ES2Settings();
        _setting.encrypt = true;
        _setting.encryptionPassword = GetPassWord();

        Dictionary<string, string> _dic = new Dictionary<string, string>();
        string _address = SwitchToInfoFileAddress(_acc, _fileName, tag);

        // Reads back the whole dictionary that SavingDic wrote for the same account, file and tag;
        // there is no catch here either.
        _dic = ES2.LoadDictionary<string, string>(_address, _setting);
        return _dic;
    }
    private void SavingDic(Dictionary<string, string> _dic, string _acc, string _fileName, string tag)
    {
        ES2Settings _setting = new ES2Settings();
        _setting.encrypt = true;
        _setting.encryptionPassword = GetPassWord();

        try
        {
            string _address = SwitchToInfoFileAddress(_acc, _fileName, tag);
            // Uses the two-type overload so that the file pairs with LoadDictionary<string,
            // string> in GetDic.
            ES2.Save<string, string>(_dic, _address, _setting);
        }
        catch (PlayerPrefsException _ex)
        {
            Debug.LogWarning("Can Not Save : " + _ex.Message);
        }
    }

	private void SavingCommomDic(Dictionary<string, string> _dic, string _fileName, string tag)
	{
		ES2Settings _setting = new ES2Settings ();
		_setting.encrypt = true;
		_setting.encryptionPassword = GetPassWord();

		try
		{
			string _address = SwitchToCommonFileAddress(_fileName, tag);
			ES2.Save<string, string>(_dic, _address, _setting);
		}
		catch (PlayerPrefsException _ex)
		{
			Debug.LogWarning("Can Not Save : " + _ex.Message);
		}
	}

	private Dictionary<string, string> GetCommonDic(string _fileName, string tag)
	{
		ES2Settings _setting = new ES2Settings();
		_setting.encrypt = true;
		_setting.encryptionPassword = GetPassWord();
		
		Dictionary<string, string> _dic = new Dictionary<string, string>();
		string _address = SwitchToCommonFileAddress(_fileName, tag);
		
		_dic = ES2.LoadDictionary<string, string>(_address, _setting);
		return _dic;
	}

    private bool InfoFileExist(string _id, string _fileName, string tag)
    {

        ES2Settings _setting = new ES2Settings();
        _setting.encrypt = true;
        _setting.encryptionPassword = GetPassWord();

        bool _rs = false;
        string _address = SwitchToInfoFileAddress(_id, _fileName, tag);
        // The first parameter is the same account string that the other methods name _acc, so the
        // path matches the one used by SaveString and the other account-scoped methods.
        _rs = ES2.Exists(_address, _setting);

        return _rs;
    }

	private bool CommonFileExist(string _fileName, string tag)
	{

		ES2Settings _setting = new ES2Settings();
		_setting.encrypt = true;
		_setting.encryptionPassword = GetPassWord();
		
		bool _rs = false;
		string _address = SwitchToCommonFileAddress(_fileName, tag);
		_rs = ES2.Exists(_address, _setting);
		
		return _rs;
	}

    public static void ClearES()
    {
        // Deletes ES2's default folder through the library, for every account at once.
        ES2.DeleteDefaultFolder();
    }
}
