/*
 * Finds the tk2dSprite on the child named "MyPicture" in Awake; SetPictureShow then shows or hides
 * that child's GameObject.
 */
using UnityEngine;

public class PlayerButton : MonoBehaviour {
	private string _playerID;
    public Texture2D PlayerPicture
    {
        set
        {
        }
    }
    public bool SetPictureShow
    {
        set
        {
            _playerPicture.gameObject.SetActive(value);
        }
    }
	private string _playerName;
	private float _playerScore;
	private tk2dSprite _playerPicture;
	void Awake()
	{
		_playerPicture = transform.FindChild("MyPicture").GetComponent<tk2dSprite>();
	}
}
