/*
 * Lazily created singleton that tracks which social platform the player uses and who the player
 * is, storing both as encrypted text under persistentDataPath/PlayerInfos. Init must run first: it
 * restores the saved platform choice or records None, then sets initialized and raises
 * OnSocialPlatformInitComplete. Login then either builds an identity from the device (None) or
 * asks the current platform. When the platform returns null, Login falls back to the last player
 * info saved to disk.
 */
using System;
using System.Text;
using UnityEngine;
using VoxelBusters.NativePlugins;
using SimpleJSON;

public class SocialPlatformManager
{
	private static SocialPlatformManager _instance;
    public string playerID;
	public SocialPlatformEnum currentPlatformType;
	public SocialPlatformBase currentPlatform;
    private string socialPlatformPath;
    private string playerInfoPath;
	
	public bool initialized;
    public bool loggedin;

    public event Action OnSocialPlatformInitComplete;
	
	public SocialPlatformManager()
	{
        socialPlatformPath = Application.persistentDataPath + "/PlayerInfos/SocialPlatform.txt";
        playerInfoPath = Application.persistentDataPath + "/PlayerInfos/PlayerInfo.txt";
        initialized = false;
        loggedin = false;
	}

	public static SocialPlatformManager GetInstance()
	{
		if (_instance == null)
		{
			_instance = new SocialPlatformManager();
		}
		return _instance;
	}
    
    public void Init()
    {
        // The saved text is parsed without regard to case, and a name that matches no enum value
        // makes Enum.Parse throw before initialized is set.
        if (SaveLoadManager.Exists(socialPlatformPath))
        {
            string platformData = SaveLoadManager.GetString(socialPlatformPath, true);
            SetPlatform(EnumUtil.ParseEnum<SocialPlatformEnum>(platformData));
        }else
        {
            InitBlankPlatform();
        }
        // Both branches reach this point, so the flag and the event follow either a restored or a
        // blank platform.
        initialized = true;
        if (OnSocialPlatformInitComplete != null)
        {
            OnSocialPlatformInitComplete();
        }
    }
	
	public void Login(Action<SocialPlayerInfo> callback)
    {
        SocialPlayerInfo playerInfo = new SocialPlayerInfo();
        // With no platform, the identity comes from the device's unique identifier and name. It is
        // saved, so a later platform login that returns null can still read it back.
        if(currentPlatformType == SocialPlatformEnum.None)
        {
            playerInfo.id = SystemInfo.deviceUniqueIdentifier;
            playerInfo.nickName = SystemInfo.deviceName;
            playerInfo.profilePictureAddress = string.Empty;
            string data = UniShare.Json.JsonWriter.Serialize(playerInfo);
            SaveLoadManager.SaveString(data, playerInfoPath, true);
            if(callback != null)
            {
                callback(playerInfo);
            }
        }else
        {
            // When the platform gives null, the last saved player info is deserialized instead;
            // otherwise the new info replaces the saved copy before the callback runs.
            currentPlatform.Login(delegate(SocialPlayerInfo res) {
                if(res == null)
                {
                    string playerInfoData = SaveLoadManager.GetString(playerInfoPath, true);
                    playerInfo = UniShare.Json.JsonReader.Deserialize<SocialPlayerInfo>(playerInfoData);
                    if (callback != null)
                    {
                        callback(playerInfo);
                    }
                }else
                {
                    string playerInfoData = UniShare.Json.JsonWriter.Serialize(res);
                    Debug.Log(playerInfoData);
                    SaveLoadManager.SaveString(playerInfoData, playerInfoPath, true);
                    if(callback != null)
                    {
                        callback(res);
                    }
                }
            });
        }
        // Set as soon as the login is started, without waiting for the platform's callback.
        loggedin = true;   
    }

	private void SetPlatform(SocialPlatformEnum platformType)
	{
		// Only None and Facebook are handled. Any other value leaves the type and the platform
		// object as they were and saves nothing.
		switch (platformType) {
		case SocialPlatformEnum.None:
            InitBlankPlatform();
			break;
		case SocialPlatformEnum.Facebook:
            currentPlatformType = SocialPlatformEnum.Facebook;
            currentPlatform = new FacebookSocialPlatform();
            SaveLoadManager.SaveString(currentPlatformType.ToString(), socialPlatformPath, true);
			break;
		default:
			break;
		}
	}

	private void InitPlatform()
	{		
        // Raises the init-complete event without changing initialized or the platform.
        if (OnSocialPlatformInitComplete != null)
        {
            OnSocialPlatformInitComplete();
        }
	}

	private void InitBlankPlatform()
	{
        // currentPlatform is not touched here, so it keeps whatever object it already had, null if
        // none.
        currentPlatformType = SocialPlatformEnum.None;
        SaveLoadManager.SaveString(currentPlatformType.ToString(), socialPlatformPath, true);
    }
}
