/*
 * Plays playSceneMusic, passing true, each time the loader reports a finished level load whose
 * scene name contains "Lv"; it subscribes in Awake and unsubscribes in OnDisable.
 */
using UnityEngine;

public class SoundTest : MonoBehaviour
{
	public AudioClip playSceneMusic;
	// Use this for initialization
	void Awake()
	{
		Loader.OnLevelLoadingCompleteEvent+=OnLevelLoadingComplete;
	}
	
	void Start()
	{
		SoundManager.Instance.ignoreLevelLoad=true;
	}

	void OnLevelLoadingComplete()
	{
		if(Application.loadedLevelName.Contains("Lv")){
			SoundManager.Play(playSceneMusic, true, null);
		}		
	}
	
	// Unregister delegate when script is disabled
	void OnDisable()
	{
		Loader.OnLevelLoadingCompleteEvent-=OnLevelLoadingComplete;
	}
}
