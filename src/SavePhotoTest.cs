using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Test: downloads an image, shows it, writes it as PNG under Resources, then loads it back from
/// the written file.
/// </summary>
public class SavePhotoTest : MonoBehaviour 
{
	public Dictionary<string,Texture2D > textureDic;
	public tk2dSpriteFromTexture _tk;
	public tk2dSprite _tksprite; 
	public UITexture _tx;
	public Texture2D _2d;

	void Awake()
	{
		downloadPicture("http://pic.wenwen.soso.com/p/20090206/20090206140148-1798656167.jpg");
	}

	private void downloadPicture(string picURL)
	{
		// 启动协程
		StartCoroutine(GETTexture(picURL));
	}
	private IEnumerator GETTexture(string picURL)
	{
		WWW wwwTexture = new WWW(picURL);


		// 返回结果，等待返回.
		yield return wwwTexture;

		// 访问是否正常.

		if (null != wwwTexture.error)
		{
			Debug.LogError("GET Texture Error :" + wwwTexture.error);
			yield break; // 异常退出.
		}

		_tk.texture = wwwTexture.texture;
		_tk.UpdateMe();

		byte[] pngData;

		pngData = wwwTexture.texture.EncodeToPNG();

		// Android writes under persistentDataPath, other platforms under dataPath. The Resources
		// folder must already exist, because WriteAllBytes creates no directories.
		if(Application.platform == RuntimePlatform.Android)
		{
			File.WriteAllBytes(Application.persistentDataPath + "/Resources/myPicoh.png", pngData);
			LoadTexture();
		}	
		else 
		{
			File.WriteAllBytes(Application.dataPath + "/Resources/myPicoh.png", pngData);
			LoadTexture();
		}

	}

	private void LoadTexture()
	{
		// Reads the PNG written above back from the same platform path and decodes it into a
		// new Texture2D.
		string path = (Application.platform == RuntimePlatform.Android ? Application.persistentDataPath : Application.dataPath) + "/Resources/myPicoh.png";
		_2d = new Texture2D(2, 2);
		_2d.LoadImage(File.ReadAllBytes(path));

		_tk.texture = _2d;
		_tk.UpdateMe();
		_tx.mainTexture = _2d;
	}
}
