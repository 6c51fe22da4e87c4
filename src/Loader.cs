/*
 * Runs a scene transition. The static LoadScene call clears shared managers and caches, then after
 * 15 frames additively loads LoaderScene. The Loader instance reacts to its child SplashRoot's
 * animation events: it pauses the animator, loads Empty and then the requested scene
 * asynchronously, and resumes the animation. It resets the loading flag and destroys itself when
 * the animation plays out.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Loader : MonoBehaviour
{

	public delegate void sceneLoadingHandler();
	public static event sceneLoadingHandler OnLevelStartLoadingEvent;
	public static event sceneLoadingHandler OnLevelLoadingCompleteEvent;
	public static event sceneLoadingHandler OnAnimationOutEvent;
	
	/// <summary>
	/// Static so it spans scenes; LoadScene sets it and only OnAnimationOut clears it, so repeat
	/// LoadScene calls mid-transition are ignored.
	/// </summary>
	private static bool _loading = false;
	public static bool loading 
	{
		get{
			return _loading;
		}
	}
	
	/// <summary>
	/// Kept statically because LoadScene has no instance; read only after Empty finishes loading.
	/// </summary>
	private static string _sceneName = null;

	private Animator _animator;

	private Task _loadEmptyRoutine;
	private Task _loadSceneRoutine;

	private void Awake()
	{
		_animator = GetComponentInChildren<Animator>();

		SplashRoot root = GetComponentInChildren<SplashRoot>();
		root.OnAnimationInEvent += OnAnimationIn;
		root.OnAnimationOutEvent += OnAnimationOut;
	}

	private void Start()
	{
		if(OnLevelStartLoadingEvent != null)
		{
			OnLevelStartLoadingEvent();
		}

		// Keeps this loader alive while Empty and the target scene replace the current ones.
		DontDestroyOnLoad(this.gameObject);
	}

	static ScheduledTaskManagerDelegate _pendingDelegate;

	public static void LoadScene(string sceneName)
	{
		// If we are loading, do nothing
		if(_loading)
		{
			return;
		}

		_sceneName = sceneName;
		_loading = true; // make sure we do not run this again

		TileGameManager.Instance.Clear();
		TaskManager.StopCoroutines();
		ScheduledTaskManager.main.StopAllTaskQueues ();
		AssetLibrary.Instance.Clear();
		EffectLibrary.GetInstance().Clear();
		GetFontTool.GetInstance().Clear();

		ScheduledTaskManager.main.WaitForFrame(15).Then(()=>
		{
			ObjectPoolManager.ClearAll();
			Application.LoadLevelAdditive("LoaderScene");
		});
		Resources.UnloadUnusedAssets();
	}

	private void OnAnimationIn()
	{
		// Freezes the splash until LoadSceneAsynchRoutine restores speed 1.
		_animator.speed = 0.0f;
		StartCoroutine(LoadEmptyAsynchRoutine("Empty"));
	}

	private void OnAnimationOut()
	{
		if(OnAnimationOutEvent != null)
		{
			OnAnimationOutEvent();
		}

		_loading = false;
		Destroy(this.gameObject);
	}

	private IEnumerator LoadEmptyAsynchRoutine(string name)
	{
		//load empty scene first
		AsyncOperation asynch = Application.LoadLevelAsync(name);
		yield return asynch;
		StartCoroutine(LoadSceneAsynchRoutine(_sceneName));
	}
	
	private IEnumerator LoadSceneAsynchRoutine (string name)
	{
		AsyncOperation asynch = Application.LoadLevelAsync(name);
		yield return asynch;

		_animator.speed = 1.0f;

		// Running this event means loading is complete
		if(OnLevelLoadingCompleteEvent != null)
		{
			OnLevelLoadingCompleteEvent();
		}
	}
}
