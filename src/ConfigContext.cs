/*
 * Loads the game's JSON config assets, keeps the level and player progress state in memory, and
 * mirrors that state to storage through EasySaveManager. The single instance is built lazily, and
 * its constructor parses the level, area, score and time configs before it restores or creates the
 * shared level definitions. Per-account progress is filled in later by SetPlayerInfo for an
 * existing account, or by CreateNewPlayerInfo for a new one. Both paths, and the Save and Get
 * methods, work on the same gameLevelData lists, so those lists must be loaded before any lookup.
 * Level records are written as flat string dictionaries by paired encode and decode helpers, and
 * each pair must keep the same keys and separators.
 */
using UnityEngine;
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using UniShare;
using UniShare.Json;

/// <summary>
/// Process-wide holder reached through Instance or GetInstance, which return the same lazily
/// created object.
/// </summary>
public class ConfigContext
{
	/// <summary>
	/// In-memory level definitions, player progress per level and area unlock flags; the Save
	/// methods update it and the Get methods read it.
	/// </summary>
	public LevelData gameLevelData;
	
	/// <summary>
	/// Parsed config assets; its level list is the source for building both shared level data and
	/// new player data.
	/// </summary>
	public ConfigProxy configFiles;
	
	/// <summary>
	/// Texture cache keyed by Resources path, filled by GetTexture2D and AddTexture2D.
	/// </summary>
	public Dictionary<string,Texture2D> textureDic;
	
	/// <summary>
	/// Set only by SetPlayerInfo, and true only when the stored RatePopUp value is exactly 1.
	/// </summary>
	public bool canRatePopUp;
	
	/// <summary>
	/// The constructor runs all loading, so the first access to Instance parses every config and
	/// touches PlayerPrefs, EasySaveManager and TileGameManager.Instance.
	/// </summary>
	private ConfigContext() {
		CheckLocalFiles();
	}

	private static ConfigContext _instance = null;
	
	/// <summary>
	/// Builds the instance on first use without locking, so the first call should come from Unity's
	/// main thread, where Resources and PlayerPrefs are used.
	/// </summary>
	public static ConfigContext Instance {
		get {
			if (_instance == null) {
				_instance = new ConfigContext();
			}
			return _instance;
		}
	}
		
	/// <summary>
	/// Same lazy singleton as Instance; the two share _instance and never create a second object.
	/// </summary>
	public static ConfigContext GetInstance()
	{
		if(_instance == null)
			_instance = new ConfigContext();
		
		return _instance;
	}
	
	/// <summary>
	/// The configs must load before CheckPlayerInfo, because CreateNewLevelInfo builds the shared
	/// level records from configFiles.localLevelList.
	/// </summary>
	private void CheckLocalFiles() {
		configFiles = new ConfigProxy();
		gameLevelData = new LevelData();
		textureDic = new Dictionary<string,Texture2D>();
		LoadLevelConfig();
		LoadAreaLevelsConfig();
		LoadScoreConfig();
		LoadTimeConfig();
		CheckPlayerInfo();
	}
	
	/// <summary>
	/// Writes the NotFirstInstall flag once, then restores level definitions from the common file
	/// or rebuilds them from the level config.
	/// </summary>
	private void CheckPlayerInfo() {
		if (!PlayerPrefs.HasKey("NotFirstInstall")) {
			PlayerPrefs.SetInt("NotFirstInstall",0);
		}		
		//check the level ids in the common file to see whether the level info should be created		
		// After a device id change the cache was written under the old password, so it is made again.
		if (EasySaveManager.IsCommonInfoExist(FileEnum.CommonInfo.ToString(),"LevelIDList") && EasySaveManager.LoadCommonString(FileEnum.CommonInfo.ToString(),"NewPassWord") != "1") {
			// Each id names both a stored dictionary and a level; the decoded list keeps the order
			// in which the ids were saved.
			List<string> levelIDList = EasySaveManager.LoadCommonStringList(FileEnum.CommonInfo.ToString(),"LevelIDList");			
			List<Dictionary<string,string>> dicList = new List<Dictionary<string, string>>();
			for (int i = 0;i < levelIDList.Count;i++) {
				Dictionary<string,string> dic = EasySaveManager.LoadCommonDic(FileEnum.CommonInfo.ToString(),levelIDList[i]);
				dicList.Add(dic);
			}
			AnalyzeLevelDicList(dicList);
		} else {
			CreateNewLevelInfo();
		}
	}
	
	//load player data from easy save file,call on the login time
	public void SetPlayerInfo(string _Account) {
		// Reads the same PlayerInfo keys that CreateNewPlayerInfo writes, so an account that was
		// never created gets whatever EasySaveManager returns for missing keys.
		gameLevelData.curPlayID = EasySaveManager.LoadString(_Account,FileEnum.PlayerInfo.ToString(),"CurPlayID");
		gameLevelData.oldPassedID = EasySaveManager.LoadString(_Account,FileEnum.PlayerInfo.ToString(),"OldPassedID");
		gameLevelData.newID = EasySaveManager.LoadString(_Account,FileEnum.PlayerInfo.ToString(),"NewID");
		
		// When every level is forced open, the stored area flags are ignored and every area reads
		// as opened (1) in memory.
		if(TileGameManager.Instance._openAllLevels == true)
		{
			gameLevelData.areaOne = 1 ;
			gameLevelData.areaTwo = 1 ;
			gameLevelData.areaThree = 1 ;
			gameLevelData.areaFour = 1 ;
			gameLevelData.areaFive = 1 ;
		}else {
			gameLevelData.areaOne = EasySaveManager.LoadInt(_Account,FileEnum.PlayerInfo.ToString(),"AreaOne");
			gameLevelData.areaTwo = EasySaveManager.LoadInt(_Account,FileEnum.PlayerInfo.ToString(),"AreaTwo");
			gameLevelData.areaThree = EasySaveManager.LoadInt(_Account,FileEnum.PlayerInfo.ToString(),"AreaThree");
			gameLevelData.areaFour = EasySaveManager.LoadInt(_Account,FileEnum.PlayerInfo.ToString(),"AreaFour");
			gameLevelData.areaFive = EasySaveManager.LoadInt(_Account,FileEnum.PlayerInfo.ToString(),"AreaFive");
		}
		
		// Per-account level records are found through the shared LevelIDList, so a level missing
		// from that list is never loaded for the player.
		List<string> levelIDList = EasySaveManager.LoadCommonStringList(FileEnum.CommonInfo.ToString(),"LevelIDList");
		
		gameLevelData.ratePopUpUsed = EasySaveManager.LoadInt(_Account,FileEnum.PlayerInfo.ToString(),"RatePopUpUsed");
		gameLevelData.gamePlayTimes = EasySaveManager.LoadInt(_Account,FileEnum.PlayerInfo.ToString(),"GamePlayTimes");
		// Any stored value other than 1, including 0, gives false.
		canRatePopUp = EasySaveManager.LoadInt(_Account,FileEnum.PlayerInfo.ToString(),"RatePopUp")==1?true:false;
		
		List<Dictionary<string,string>> dicList = new List<Dictionary<string, string>>();
		for (int i = 0;i < levelIDList.Count;i++) {
			// Player level records are stored with the level id used as both the file name and the
			// key, matching what CreateNewPlayerInfo and SavePlayerInfo write.
			Dictionary<string,string> dic = EasySaveManager.LoadDic(_Account,levelIDList[i],levelIDList[i]);
			dicList.Add(dic);
		}
		AnalyzePlayerLevelDicList(dicList);
	}
	
	//create new player data from the local level config on game start the first time
	public void CreateNewPlayerInfo(string _acc) {
		
		// Every new account starts at level id "001" for the current, last passed and newest
		// level.
		EasySaveManager.SaveString("001",_acc,FileEnum.PlayerInfo.ToString(),"CurPlayID");
		gameLevelData.curPlayID = "001";
		EasySaveManager.SaveString("001",_acc,FileEnum.PlayerInfo.ToString(),"OldPassedID");
		gameLevelData.oldPassedID = "001";				
		EasySaveManager.SaveString("001",_acc,FileEnum.PlayerInfo.ToString(),"NewID");
		gameLevelData.newID = "001";
		
		// Each value is both saved and set in memory, so gameLevelData matches storage without a
		// reload.
		if(TileGameManager.Instance._openAllLevels == true)
		{
			EasySaveManager.SaveInt(1,_acc,FileEnum.PlayerInfo.ToString(),"AreaOne");
			gameLevelData.areaOne = 1;
			EasySaveManager.SaveInt(1,_acc,FileEnum.PlayerInfo.ToString(),"AreaTwo");
			gameLevelData.areaTwo = 1;
			EasySaveManager.SaveInt(1,_acc,FileEnum.PlayerInfo.ToString(),"AreaThree");
			gameLevelData.areaThree = 1;
			EasySaveManager.SaveInt(1,_acc,FileEnum.PlayerInfo.ToString(),"AreaFour");
			gameLevelData.areaFour = 1;
			EasySaveManager.SaveInt(1,_acc,FileEnum.PlayerInfo.ToString(),"AreaFive");
			gameLevelData.areaFive = 1;
		}else {
			EasySaveManager.SaveInt(1,_acc,FileEnum.PlayerInfo.ToString(),"AreaOne");
			gameLevelData.areaOne = 1;
			EasySaveManager.SaveInt(0,_acc,FileEnum.PlayerInfo.ToString(),"AreaTwo");
			gameLevelData.areaTwo = 0;
			EasySaveManager.SaveInt(0,_acc,FileEnum.PlayerInfo.ToString(),"AreaThree");
			gameLevelData.areaThree = 0;
			EasySaveManager.SaveInt(0,_acc,FileEnum.PlayerInfo.ToString(),"AreaFour");
			gameLevelData.areaFour = 0;
			EasySaveManager.SaveInt(0,_acc,FileEnum.PlayerInfo.ToString(),"AreaFive");
			gameLevelData.areaFive = 0;
		}
		
		EasySaveManager.SaveInt(0,_acc,FileEnum.PlayerInfo.ToString(),"RatePopUpUsed");
		gameLevelData.ratePopUpUsed = 0;
		
		EasySaveManager.SaveInt(0,_acc,FileEnum.PlayerInfo.ToString(),"GamePlayTimes");
		gameLevelData.gamePlayTimes = 0;
		
		// Saved as 1, which SetPlayerInfo later reads back as canRatePopUp being true.
		EasySaveManager.SaveInt(1,_acc,FileEnum.PlayerInfo.ToString(),"RatePopUp");
		
		// Entries are appended to playerLevelDataList without clearing it first, one for each
		// level in the config.
		for (int i = 0;i < configFiles.localLevelList.Count;i++) {
			PlayerLevelData pData = new PlayerLevelData();
			pData = LocalToPlayerLevelData(configFiles.localLevelList[i].id);
			gameLevelData.playerLevelDataList.Add(pData);
			
			Dictionary<string,string> levelDic = PlayerLevelDataToDictionary(pData);
			EasySaveManager.SaveDic(levelDic,_acc,pData.id,pData.id);
		}
	}
	
	//create new level data from the local level config on game start the first time
	private void CreateNewLevelInfo() {
		
		//create LevelIDList in the common file
		List<string> idList = new List<string>();		
		// Level records are copied from the config, cached in memory and written to the common
		// file; the id list saved last is what CheckPlayerInfo and SetPlayerInfo later look up.
		for (int i = 0;i < configFiles.localLevelList.Count;i++) {
			LevelInfoData lData = new LevelInfoData();
			lData = LocalToLevelData(configFiles.localLevelList[i]);
			gameLevelData.levelInfoDataList.Add(lData);
			
			Dictionary<string,string> levelDic = LevelDataToDictionary(lData);
			EasySaveManager.SaveCommomDic(levelDic,FileEnum.CommonInfo.ToString(),lData.id);
			idList.Add(configFiles.localLevelList[i].id);
		}		
		EasySaveManager.SaveCommonStringList(idList,FileEnum.CommonInfo.ToString(),"LevelIDList");
	}	
	
	private void LoadLevelConfig() {
		// A missing asset leaves the level list unchanged; a present one replaces the list with
		// the parsed array.
		TextAsset textAsset = Resources.Load("Config/Level_Config") as TextAsset;		
		if (textAsset != null) {			
			LocalLevelData[] localLevelArray = JsonReader.Deserialize<LocalLevelData[]>(textAsset.text);
			configFiles.localLevelList.Clear();
			configFiles.localLevelList.AddRange(localLevelArray);
			
			// levelCount is set unless the active scene name contains "Lv_" and not "Template";
			// for example, scene "Lv_005" skips the update and "Lv_Template" does not.
			if(Application.loadedLevelName.Contains("Lv_") == false || Application.loadedLevelName.Contains("Template") == true)
			{
				TileGameManager.Instance.levelCount = configFiles.localLevelList.Count;
			}
		}
	}
	
	private void LoadAreaLevelsConfig() {
		// The area list gives each area code its start and end level numbers and needed stars,
		// which the area lookups below scan.
		TextAsset textAsset = Resources.Load("Config/AreaStars_Config") as TextAsset;		
		if (textAsset != null) {			
			AreaData[] areaArray = JsonReader.Deserialize<AreaData[]>(textAsset.text);
			configFiles.areaData.Clear();
			configFiles.areaData.AddRange(areaArray);
		}
	}
	
	private void LoadTimeConfig() {
		TextAsset textAsset = Resources.Load("Config/Time_Config") as TextAsset;
		if (textAsset != null) {			
			TimeData timeData = JsonReader.Deserialize<TimeData>(textAsset.text);
			configFiles.WaitTime = timeData;
		}
	}
	
	private void LoadScoreConfig() {
		TextAsset textAsset = Resources.Load("Config/Score_Config") as TextAsset;
		if (textAsset != null) {			
			ScoreData scoreData = JsonReader.Deserialize<ScoreData>(textAsset.text);
			configFiles.scorePoint = scoreData;
		}
	}
	
	/// <summary>
	/// Ids are parsed as integers, so "001" gives 1 and stays unlocked, "002" gives 2 and is locked
	/// unless all levels are open, and a non-numeric id throws FormatException.
	/// </summary>
	private PlayerLevelData LocalToPlayerLevelData(string _id) {
		PlayerLevelData p = new PlayerLevelData();
		p.id = _id;
		if (int.Parse(_id) <= 1) {
			p.locked = false;
		} else {
			if(TileGameManager.Instance._openAllLevels == true)
			{
				p.locked = false;
			}else {
				p.locked = true;
			}
		}
		// A new record starts with no stars, no score, not visiable and not passed.
		p.star = 0;
		p.highScore = 0;
		p.visiable = false;
		p.passed = false;
		return p;
	}
	
	/// <summary>
	/// The id is set here and the rest of the fields come from LevelInfoData.Copy.
	/// </summary>
	private LevelInfoData LocalToLevelData(LocalLevelData _data) {
		LevelInfoData l = new LevelInfoData();
		l.id = _data.id;
		l.Copy(_data);
		return l;
	}
	
	/// <summary>
	/// Booleans are stored as "1" or "0", and the keys must match those read by
	/// AnalyzePlayerLevelDicList.
	/// </summary>
	private Dictionary<string,string> PlayerLevelDataToDictionary(PlayerLevelData _data) {
		Dictionary<string,string> resultDic = new Dictionary<string, string>();
		resultDic.Add("id",_data.id);
		resultDic.Add("locked",SwitchBoolToString(_data.locked));
		resultDic.Add("star",_data.star.ToString());
		resultDic.Add("highScore",_data.highScore.ToString());
		resultDic.Add("visiable",SwitchBoolToString(_data.visiable));
		resultDic.Add("passed",SwitchBoolToString(_data.passed));
		return resultDic;
	}
	
	/// <summary>
	/// Enums are stored as their integer values and lists through the Switch helpers; the keys must
	/// match AnalyzeLevelDicList, which reads each one and throws KeyNotFoundException if any key
	/// is absent.
	/// </summary>
	private Dictionary<string,string> LevelDataToDictionary(LevelInfoData _data) {
		Dictionary<string,string> resultDic = new Dictionary<string, string>();
		resultDic.Add("id",_data.id);
		resultDic.Add("levelType",((int)_data.levelType).ToString());
		resultDic.Add("countType",((int)_data.countType).ToString());
		resultDic.Add("enemyType",((int)_data.enemyType).ToString());
		resultDic.Add("enemyBlood",_data.enemyBlood.ToString());
		resultDic.Add("hamsterBlood",_data.hamsterBlood.ToString());
		resultDic.Add("tileElementCount",_data.tileElementCount.ToString());	
		resultDic.Add("refreshTiles",_data.refreshTiles?"1":"0");
		resultDic.Add("dropItemList",SwitchItemModelToString(_data.dropItemList));
		resultDic.Add("nextId",_data.nextId);
		resultDic.Add("preId",_data.preId);
		resultDic.Add("levelName",_data.levelName);
		resultDic.Add("pathPercent",_data.pathPercent.ToString());
		resultDic.Add("evilnessAttackList",SwitchListToString(_data.evilnessAttackList));
		resultDic.Add("pushItems",SwitchListToString(_data.pushItems));
		resultDic.Add("levelTarget",SwitchDicToString(_data.levelTarget));
		resultDic.Add("starStage",SwitchStageModelToString(_data.starStage));
		return resultDic;
	}
	
	/// <summary>
	/// Replaces the whole player list; a missing key or a non-numeric star or highScore throws, and
	/// the list is then left holding only the records decoded before the failure.
	/// </summary>
	private void AnalyzePlayerLevelDicList(List<Dictionary<string,string>> _DicList) {
		gameLevelData.playerLevelDataList.Clear();
		for (int i = 0,max = _DicList.Count;i < max;i++) {
			PlayerLevelData data = new PlayerLevelData();
			data.id = _DicList[i]["id"];			
			// With all levels forced open, the stored locked flag is ignored and every level is
			// unlocked in memory.
			if(TileGameManager.Instance._openAllLevels == true)
			{
				data.locked = false;
			}else {
				data.locked = SwitchStringToBool(_DicList[i]["locked"]);
			}			
			data.star = int.Parse(_DicList[i]["star"]);
			data.highScore = int.Parse(_DicList[i]["highScore"]);
			data.visiable = SwitchStringToBool(_DicList[i]["visiable"]);
			data.passed = SwitchStringToBool(_DicList[i]["passed"]);		
			gameLevelData.playerLevelDataList.Add(data);
		}
	}
	
	/// <summary>
	/// Appends to levelInfoDataList without clearing it; it is called only from CheckPlayerInfo
	/// during construction, when the list is still new.
	/// </summary>
	private void AnalyzeLevelDicList(List<Dictionary<string,string>> _DicList) {		
		for (int i = 0,max = _DicList.Count;i < max;i++) {
			LevelInfoData data = new LevelInfoData();
			data.id = _DicList[i]["id"];
			data.levelType = (LevelEnum)(int.Parse(_DicList[i]["levelType"]));
			data.countType = (CountEnum)(int.Parse(_DicList[i]["countType"]));
			data.enemyType = (EnemyEnum)(int.Parse(_DicList[i]["enemyType"]));
			data.enemyBlood = float.Parse(_DicList[i]["enemyBlood"]);
			data.hamsterBlood = float.Parse(_DicList[i]["hamsterBlood"]);
			data.tileElementCount = int.Parse(_DicList[i]["tileElementCount"]);
			// Only "1" gives true here, while SwitchStringToBool treats every value except "0" as
			// true.
			data.refreshTiles = _DicList[i]["refreshTiles"]=="1"?true:false;
			data.dropItemList = SwitchStringToItemModel(_DicList[i]["dropItemList"]);
			data.nextId = _DicList[i]["nextId"];
			data.preId = _DicList[i]["preId"];
			data.levelName = _DicList[i]["levelName"];
			data.pathPercent = float.Parse(_DicList[i]["pathPercent"]);
			data.evilnessAttackList = SwitchStringToList(_DicList[i]["evilnessAttackList"]);
			data.pushItems = SwitchStringToList(_DicList[i]["pushItems"]);
			data.levelTarget = SwitchStringToDic(_DicList[i]["levelTarget"]);
			data.starStage = SwitchStringToStageModel(_DicList[i]["starStage"]);
			gameLevelData.levelInfoDataList.Add(data);
		}
	}
	
	#region helper functions to switch life condition dictionary map
	/// <summary>
	/// Writes "key:value" pairs joined by commas, where the key is the enum's integer; for example,
	/// keys 2 and 4 with values "5" and "10" give "2:5,4:10". Values must not contain ',' or ':' or
	/// they will not decode.
	/// </summary>
	private string SwitchDicToString(Dictionary<ConditionEnum,string> _dic) {
		string result = string.Empty;
		foreach (KeyValuePair<ConditionEnum,string> pair in _dic) {
			result += ((int)pair.Key).ToString() + ":";
			result += pair.Value + ",";
		}
		// Removes the trailing comma; an empty dictionary stays "".
		if (result.Length > 0)
			result = result.Substring(0,result.Length - 1);
		return result;
	}
	
	/// <summary>
	/// Reverses SwitchDicToString; an empty string gives an empty dictionary, a repeated key throws
	/// ArgumentException from Add, and a pair without ':' throws IndexOutOfRangeException.
	/// </summary>
	private Dictionary<ConditionEnum,string> SwitchStringToDic(string _str) {
		Dictionary<ConditionEnum,string> dic = new Dictionary<ConditionEnum, string>();
		if (_str == string.Empty) {
			return dic;
		}		
		string[] strArr = _str.Split(new char[]{','});
		for (int i = 0,max = strArr.Length;i < max;i++) {
			string[] keyValueArr = strArr[i].Split(new char[]{':'});
			ConditionEnum conditionType = (ConditionEnum)(int.Parse(keyValueArr[0]));
			dic.Add(conditionType,keyValueArr[1]);
		}
		return dic;
	}
	#endregion
	
	/// <summary>
	/// Writes items as "type:count" joined by ';', for example types 3 and 5 with counts 10 and 2
	/// give "3:10;5:2"; a null or empty list gives "".
	/// </summary>
	private string SwitchItemModelToString(List<ItemCollectModel> _modelList) {
		string result = string.Empty;
		if (_modelList == null || _modelList.Count <= 0)
			return result;
		for (int i = 0,max = _modelList.Count;i < max;i++) {
			result += ((int)_modelList[i].itemType) + ":";
			result += _modelList[i].itemCount + ";";
		}
		if (result.Length > 0)
			result = result.Substring(0,result.Length - 1);
		return result;
	}

	/// <summary>
	/// Reverses SwitchItemModelToString; an empty string gives an empty list, and a non-numeric
	/// part throws FormatException.
	/// </summary>
	private List<ItemCollectModel> SwitchStringToItemModel(string _str) {
		List<ItemCollectModel> itemModelList = new List<ItemCollectModel>();
		if (_str == string.Empty) {
			return itemModelList;
		}
		string[] strArr = _str.Split(new char[]{';'});
		for (int i = 0,max = strArr.Length;i < max;i++) {
			ItemCollectModel model = new ItemCollectModel();
			string[] splitStr = strArr[i].Split(new char[]{':'});
			model.itemType = (ItemTypeEnum)(int.Parse(splitStr[0]));
			model.itemCount = int.Parse(splitStr[1]);
			itemModelList.Add(model);
		}
		return itemModelList;
	}
	
	/// <summary>
	/// Same "type:score" with ';' format as the item list, for example "1:1000;2:2500"; a null or
	/// empty list gives "".
	/// </summary>
	private string SwitchStageModelToString(List<StarStageModel> _modelList) {
		string result = string.Empty;
		if (_modelList == null || _modelList.Count <= 0)
			return result;
		for (int i = 0,max = _modelList.Count;i < max;i++) {
			result += ((int)_modelList[i].starType) + ":";
			result += _modelList[i].starScore + ";";
		}
		if (result.Length > 0)
			result = result.Substring(0,result.Length - 1);
		return result;
	}
	
	/// <summary>
	/// Reverses SwitchStageModelToString, keeping the stored order of the stages.
	/// </summary>
	private List<StarStageModel> SwitchStringToStageModel(string _str) {
		List<StarStageModel> stageModelList = new List<StarStageModel>();
		if (_str == string.Empty) {
			return stageModelList;
		}
		string[] strArr = _str.Split(new char[]{';'});
		for (int i = 0,max = strArr.Length;i < max;i++) {
			StarStageModel model = new StarStageModel();
			string[] splitStr = strArr[i].Split(new char[]{':'});
			model.starType = (StarStageEnum)(int.Parse(splitStr[0]));
			model.starScore = int.Parse(splitStr[1]);
			stageModelList.Add(model);
		}
		return stageModelList;
	}
	
	/// <summary>
	/// Joins integers with commas, so [4,7,9] gives "4,7,9"; a null or empty list gives "".
	/// </summary>
	private string SwitchListToString(List<int> _list) {
		string result = string.Empty;
		if (_list == null || _list.Count <= 0) {
			return result;
		}		
		for (int i = 0,max = _list.Count;i < max;i++) {
			result += _list[i] + ",";
		}
		if (result.Length > 0) {
			result = result.Substring(0,result.Length - 1);
		}
		return result;
	}
	
	/// <summary>
	/// Reverses SwitchListToString; "" gives an empty list, and "4,,9" throws FormatException on
	/// the empty part.
	/// </summary>
	private List<int> SwitchStringToList(string _str) {
		List<int> list = new List<int>();
		if (_str == string.Empty) {
			return list;
		}
		string[] strArr = _str.Split(new char[]{','});
		for (int i = 0,max = strArr.Length;i < max;i++) {
			list.Add(int.Parse(strArr[i]));
		}
		return list;
	}
	
	/// <summary>
	/// Only "0" is false, so "", "1" or any other text reads as true.
	/// </summary>
	private bool SwitchStringToBool(string _str) {
		if (_str == "0")
			return false;
		return true;
	}
	
	private string SwitchBoolToString(bool _bool) {
		if (_bool == true)
			return "1";
		return "0";
	}
	
	/// <summary>
	/// Replaces the first in-memory record with the same id and writes it under the current
	/// ConnectionManager account; if no record has that id, nothing changes and nothing is saved.
	/// </summary>
	public void SavePlayerInfo(PlayerLevelData _playerLevelData) {
		if (_playerLevelData.id == string.Empty)
			return;
		for (int i = 0,max = gameLevelData.playerLevelDataList.Count;i < max;i++) {
			if (gameLevelData.playerLevelDataList[i].id == _playerLevelData.id) {
				gameLevelData.playerLevelDataList[i] = _playerLevelData;
				Dictionary<string,string> dic = PlayerLevelDataToDictionary(_playerLevelData);
				EasySaveManager.SaveDic(dic,ConnectionManager.Instance.Account,_playerLevelData.id,_playerLevelData.id);
				break;
			}
		}
	}
	
	/// <summary>
	/// Same as SavePlayerInfo for level definitions, but the record is written to the shared common
	/// file, not to an account.
	/// </summary>
	public void SaveLevelInfo(LevelInfoData _levelData) {
		if (_levelData.id == string.Empty)
			return;
		for (int i = 0,max = gameLevelData.levelInfoDataList.Count;i < max;i++) {
			if (gameLevelData.levelInfoDataList[i].id == _levelData.id) {
				gameLevelData.levelInfoDataList[i] = _levelData;
				Dictionary<string,string> dic = LevelDataToDictionary(_levelData);
				EasySaveManager.SaveCommomDic(dic,FileEnum.CommonInfo.ToString(),_levelData.id);
				break;
			}
		}
	}
	
	/// <summary>
	/// Adds up highScore over every loaded player level; an empty list gives 0.
	/// </summary>
	public int GetScoreSum() {
		int result = 0;
		for (int i = 0,max = gameLevelData.playerLevelDataList.Count;i < max;i++) {
			result += gameLevelData.playerLevelDataList[i].highScore;
		}
		return result;
	}
	
	/// <summary>
	/// Checks areas 02 to 05 in order and keeps the value of the last opened one, so areaTwo=1 and
	/// areaThree=0 with area 02 ending at level 30 gives 30*3=90. If areaFour is open, its value is
	/// used even when areaThree is closed.
	/// </summary>
	public int GetOpenedAreaStars() {
		int num = 0;
		num = GetAreaStarsDataByArea("01").endLevel * 3;
		if(gameLevelData.areaTwo == 1) {
			num = GetAreaStarsDataByArea("02").endLevel * 3;
		}
		if(gameLevelData.areaThree == 1) {
			num = GetAreaStarsDataByArea("03").endLevel * 3;
		}
		if(gameLevelData.areaFour == 1) {
			num = GetAreaStarsDataByArea("04").endLevel * 3;
		}
		if(gameLevelData.areaFive == 1) {
			num = GetAreaStarsDataByArea("05").endLevel * 3;
		}
		return num;
	}
	
	/// <summary>
	/// Works like GetOpenedAreaStars but returns needStars of the last opened area checked,
	/// starting from area 01.
	/// </summary>
	public int GetTargetStars() {
		int num = 0;
		num = GetAreaStarsDataByArea("01").needStars;
		if(gameLevelData.areaTwo == 1) {
			num = GetAreaStarsDataByArea("02").needStars;
		}
		if(gameLevelData.areaThree == 1) {
			num = GetAreaStarsDataByArea("03").needStars;
		}
		if(gameLevelData.areaFour == 1) {
			num = GetAreaStarsDataByArea("04").needStars;
		}
		if(gameLevelData.areaFive == 1) {
			num = GetAreaStarsDataByArea("05").needStars;
		}
		return num;
	}
	
	/// <summary>
	/// Sums the star field over all player levels; a null or empty list gives 0.
	/// </summary>
	public int GetCurrentStarsSum() {
		int num = 0;
		if(gameLevelData.playerLevelDataList == null || gameLevelData.playerLevelDataList.Count <= 0)
			return num;
		
		for(int i = 0;i < gameLevelData.playerLevelDataList.Count;i++){
			num += gameLevelData.playerLevelDataList[i].star;
		}
		return num;
	}
	
	/// <summary>
	/// Returns the live config list rather than a copy, and null instead of an empty list.
	/// </summary>
	public List<AreaData> GetAreaDataList() {
		if(configFiles.areaData != null && configFiles.areaData.Count > 0) {
			return configFiles.areaData;
		}
		return null;
	}
	
	/// <summary>
	/// Scans the whole list without stopping, so with duplicate area codes the last match wins; an
	/// empty or unknown code returns a new AreaData.
	/// </summary>
	private AreaData GetAreaStarsDataByArea(string area) {
		AreaData aData = new AreaData();
		if(area == string.Empty) {
			return aData;
		}
		for(int i = 0;i < configFiles.areaData.Count;i++) {
			if(configFiles.areaData[i].area == area) {
				aData = configFiles.areaData[i];
			}
		}
		return aData;
	}
	
	/// <summary>
	/// Sets the area flag in memory only; nothing is written to storage here, and an id outside
	/// every area range changes nothing.
	/// </summary>
	public void OpenAreaByID(string _id) {
		if(_id == string.Empty) {
			return;
		}
		AreaEnum currentArea = GetAreaEnumByID(_id);
		if(currentArea == AreaEnum.VillageArea) {
			gameLevelData.areaOne = 1;
		}else if(currentArea == AreaEnum.OceanArea) {
			gameLevelData.areaTwo = 1;
		}else if(currentArea == AreaEnum.SwampArea) {
			gameLevelData.areaThree = 1;
		}else if(currentArea == AreaEnum.VolcanoArea) {
			gameLevelData.areaFour = 1;
		}else if(currentArea == AreaEnum.MountainArea) {
			gameLevelData.areaFive = 1;
		}
	}
	
	/// <summary>
	/// Accepts only the codes "01" to "05"; any other value is ignored.
	/// </summary>
	public void OpenAreaByArea(string _area) {
		if(_area == "01") {
			gameLevelData.areaOne = 1;
		}else if(_area == "02") {
			gameLevelData.areaTwo = 1;
		}else if(_area == "03") {
			gameLevelData.areaThree = 1;
		}else if(_area == "04") {
			gameLevelData.areaFour = 1;
		}else if(_area == "05") {
			gameLevelData.areaFive = 1;
		}
	}
	
	/// <summary>
	/// Picks the first area whose inclusive startLevel to endLevel range holds the parsed id; for
	/// example, "015" with area 01 covering 1 to 20 gives VillageArea. An id outside every range
	/// gives None, and a non-numeric id throws FormatException.
	/// </summary>
	public AreaEnum GetAreaEnumByID(string _id) {
		AreaEnum areaType = AreaEnum.None;
		if(_id == string.Empty) {
			return areaType;
		}
		int num = int.Parse(_id);
		for(int i = 0;i < configFiles.areaData.Count;i++) {
			if(num >= configFiles.areaData[i].startLevel && num <= configFiles.areaData[i].endLevel) {
				if(configFiles.areaData[i].area == "01") {
					areaType = AreaEnum.VillageArea;
					break;
				}else if(configFiles.areaData[i].area == "02") {
					areaType = AreaEnum.OceanArea;
					break;
				}else if(configFiles.areaData[i].area == "03") {
					areaType = AreaEnum.SwampArea;
					break;
				}else if(configFiles.areaData[i].area == "04") {
					areaType = AreaEnum.VolcanoArea;
					break;
				}else if(configFiles.areaData[i].area == "05") {
					areaType = AreaEnum.MountainArea;
					break;
				}else {
					Debug.LogError("does not have that area");
				}
			}
		}
		return areaType;
	}
	
	/// <summary>
	/// Returns the start level as an int, not as a zero-padded id string.
	/// </summary>
	public int GetFirstIDByArea(string area) {
		AreaData data = GetAreaStarsDataByArea(area);
		return data.startLevel;
	}
	
	/// <summary>
	/// Unlike GetAreaEnumByID this loop has no break, so if ranges overlap the last matching area
	/// decides; an id outside every range gives 0.
	/// </summary>
	public int GetOpenValueByID(string id) {
		int result = 0;
		if(id == string.Empty) {
			return result;
		}
		int num = int.Parse(id);		
		for(int i = 0;i < configFiles.areaData.Count;i++) {
			if(num >= configFiles.areaData[i].startLevel && num <= configFiles.areaData[i].endLevel) {
				if(configFiles.areaData[i].area == "01") {
					result = gameLevelData.areaOne;
				}else if(configFiles.areaData[i].area == "02") {
					result = gameLevelData.areaTwo;
				}else if(configFiles.areaData[i].area == "03") {
					result = gameLevelData.areaThree;
				}else if(configFiles.areaData[i].area == "04") {
					result = gameLevelData.areaFour;
				}else if(configFiles.areaData[i].area == "05") {
					result = gameLevelData.areaFive;
				}else {
					Debug.LogError("does not have that area");
				}
			}
		}
		return result;
	}
	
	/// <summary>
	/// Unknown codes are logged and read as 0, the same as a closed area.
	/// </summary>
	public int GetOpenValueByArea(string area) {
		int result = 0;
		if(area == "01") {
			result = gameLevelData.areaOne;
		}else if(area == "02") {
			result = gameLevelData.areaTwo;
		}else if(area == "03") {
			result = gameLevelData.areaThree;
		}else if(area == "04") {
			result = gameLevelData.areaFour;
		}else if(area == "05") {
			result = gameLevelData.areaFive;
		}else {
			Debug.LogError("does not have that area");
		}
		return result;
	}
	
	/// <summary>
	/// Builds "position_flag" pairs, for example "1_1,2_0,3_0", where position is the area's index
	/// in the config list plus one, not its code.
	/// </summary>
	public string GetAreaLockData() {
		string info = string.Empty;
		for(int i = 0;i < configFiles.areaData.Count;i++) {
			info += (i+1).ToString() + "_";
			info += GetOpenValueByArea(configFiles.areaData[i].area).ToString() + ",";
		}
		if(info.Length > 0) {
			info = info.Substring(0,info.Length - 1);
		}
		return info;
	}
	
	/// <summary>
	/// Returns the stored object itself, so changing it changes gameLevelData without saving; null
	/// when no id matches.
	/// </summary>
	public PlayerLevelData GetPlayerInfoByID(string _id) {
		for (int i = 0,max = gameLevelData.playerLevelDataList.Count;i < max;i++) {
			if (gameLevelData.playerLevelDataList[i].id == _id)
				return gameLevelData.playerLevelDataList[i];
		}
		return null;
	}
	
	/// <summary>
	/// Results follow playerLevelDataList order, not the order of _ids, and an id listed twice adds
	/// the same record twice.
	/// </summary>
	private List<PlayerLevelData> GetPlayerLevelDatasByIDs(List<string> _ids) {
		List<PlayerLevelData> dataList = new List<PlayerLevelData>();
		if (_ids == null || _ids.Count <= 0)
			return dataList;
		for (int i = 0,max = gameLevelData.playerLevelDataList.Count;i < max;i++) {
			for (int j = 0;j < _ids.Count;j++) {
				if (gameLevelData.playerLevelDataList[i].id == _ids[j]) {
					dataList.Add(gameLevelData.playerLevelDataList[i]);
				}
			}
		}
		return dataList;
	}
	
	/// <summary>
	/// Returns the first matching definition, or null if no id matches.
	/// </summary>
	public LevelInfoData GetLevelInfoByID(string _id) {
		for (int i = 0,max = gameLevelData.levelInfoDataList.Count;i < max;i++) {
			if (gameLevelData.levelInfoDataList[i].id == _id)
				return gameLevelData.levelInfoDataList[i];
		}
		return null;
	}
	
	/// <summary>
	/// Drops the first three characters, so "Lv_012" gives "012"; a name shorter than three
	/// characters throws ArgumentOutOfRangeException.
	/// </summary>
	public string GetIDByLevelName(string _levelName) {
		string result = _levelName.Substring(3);		
		return result;
	}
	
	/// <summary>
	/// Returns an empty string both when the list is empty and when the id is not found.
	/// </summary>
	public string GetNextIDByID(string _id) {
		if (gameLevelData.levelInfoDataList == null || gameLevelData.levelInfoDataList.Count <= 0)
			return string.Empty;
		for (int i = 0,max = gameLevelData.levelInfoDataList.Count;i < max;i++) {
			if (gameLevelData.levelInfoDataList[i].id == _id) {
				return gameLevelData.levelInfoDataList[i].nextId;
			}
		}
		return string.Empty;
	}
	
	/// <summary>
	/// Mirrors GetNextIDByID but returns the stored preId.
	/// </summary>
	public string GetPreIDByID(string _id) {
		if (gameLevelData.levelInfoDataList == null || gameLevelData.levelInfoDataList.Count <= 0)
			return string.Empty;
		for (int i = 0,max = gameLevelData.levelInfoDataList.Count;i < max;i++) {
			if (gameLevelData.levelInfoDataList[i].id == _id) {
				return gameLevelData.levelInfoDataList[i].preId;
			}
		}
		return string.Empty;
	}
		
	/// <summary>
	/// Resources.Load returns null for a missing asset; the warning names the path and null is
	/// returned.
	/// </summary>
	private Texture2D LoadTexture(string path) {
		Texture2D texture2D = null;
		texture2D = Resources.Load(path, typeof(Texture2D)) as Texture2D;
		if (texture2D == null){
			Debug.LogWarning("can not find the texture asset in " + path);
			return texture2D;
		}
		return texture2D;
	}
		
	/// <summary>
	/// Null textures are never stored, and an existing name is overwritten rather than throwing on
	/// a duplicate key.
	/// </summary>
	public void AddTexture2D(string uname,Texture2D texture) {
		if (texture == null){
			Debug.Log("texture is null!!! name = "+uname);
			return;
		}
		if (textureDic.ContainsKey(uname)) {
			textureDic[uname] = texture;
		} else {
			textureDic.Add(uname,texture);
		}
		
	}
	
	/// <summary>
	/// The path is the cache key. A missing asset is never cached, because AddTexture2D skips null,
	/// so each later call tries Resources.Load again.
	/// </summary>
	public Texture2D GetTexture2D(string path) {
		try {			
			Texture2D texture2D = null;			
			textureDic.TryGetValue(path,out texture2D);						
			if (texture2D == null){
				texture2D = LoadTexture(path);				
				AddTexture2D(path,texture2D);				
			}
			return texture2D;
		} catch (Exception exc) {
			Debug.LogException(exc);
		}
		return null;
	}
	
	/// <summary>
	/// Zero returns "0.00"; any other value has a comma inserted before its last two characters, so
	/// 1999 gives "19,99". A string form shorter than two characters makes Insert throw
	/// ArgumentOutOfRangeException.
	/// </summary>
	public string FormatPrice(float price)
	{
		if (price == 0) {
			return "0.00";
		}
		string temp = price.ToString();
		int start = temp.Length;
		string temp1 = temp.Insert(start - 2, ",");
		return temp1;
	}
}
