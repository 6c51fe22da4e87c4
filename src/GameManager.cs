/*
 * Scene-wide singleton that owns the item and energy systems, ticks energy every frame and drives
 * startup. Startup runs as a chain: the connection is set up first, then the config manager and
 * the social platform start together, and StartGame runs once both report completion. BestHTTP is
 * pumped each LateUpdate.
 */
using UnityEngine;

public class GameManager : MonoBehaviour 
{
	private ItemSystem itemSystem = null;
	/// <summary>
	/// Created on first access, so callers get a system even before Awake's CreateSystems runs.
	/// </summary>
	public ItemSystem ItemSystem
	{
		get 
		{
			if(itemSystem == null){
				itemSystem = new ItemSystem();
			}
			return itemSystem;
		}
	}

	private EnergySystem _energySystem = null;
	public EnergySystem EnergySystem
	{
		get
		{
			if(_energySystem == null){
				_energySystem = new EnergySystem();
			}
			return _energySystem;
		}
	}

	//Singleton
	private static GameManager instance = null;
	
	public static GameManager Instance()
	{
		return instance;
	}

	/// <summary>
	/// The first instance wins. A duplicate logs an error and destroys only this component, leaving
	/// its GameObject in place.
	/// </summary>
	void Awake()
	{
		if (instance == null) {
			instance = this;
			CreateSystems ();
		}
		else {
			Debug.LogError("There is already a 'GameManager' in the scene!");
			Destroy(this);
		}
	}

	bool gameManagerInitDone;
	bool gameConfigManagerInitDone;
	bool socialPlatformManagerInitDone;

	void Start () 
	{
		InitGame ();
	}

	void Update () 
	{
		EnergySystem.Update();
		// Polled every frame until both callbacks have fired. gameManagerInitDone then keeps
		// StartGame from running a second time.
		if (! gameManagerInitDone && gameConfigManagerInitDone && socialPlatformManagerInitDone) {
			gameManagerInitDone = true;
			StartGame ();
		}
		ButtonTool.GetInstance().OnUpdate();
	}

	void InitGame()
	{
		gameManagerInitDone = false;
		gameConfigManagerInitDone = false;
		socialPlatformManagerInitDone = false;
		InitConnection();
	}
	
	private void InitConnection(){
		ConnectionCenter.GetInstance().OnConnectionInited += OnConnectionInited;
		ConnectionCenter.GetInstance().InitConnection();
	}
	
	/// <summary>
	/// Each handler unsubscribes itself so a repeated event cannot rerun the chain. Handlers are
	/// subscribed before Init calls so that a completion raised during the call is still caught.
	/// </summary>
	private void OnConnectionInited(bool connected){
		ConnectionCenter.GetInstance().OnConnectionInited -= OnConnectionInited;
		GameConfigManager.Instance.OnGameConfigManagerInitComplete += OnGameConfigManagerInitComplete;
		SocialPlatformManager.GetInstance ().OnSocialPlatformInitComplete += OnSocialPlatformManagerInitComplete;
		GameConfigManager.Instance.InitGameConfigManager (connected);
		SocialPlatformManager.GetInstance ().Init ();
	}

	private void OnGameConfigManagerInitComplete(){
		GameConfigManager.Instance.OnGameConfigManagerInitComplete -= OnGameConfigManagerInitComplete;
		gameConfigManagerInitDone = true;
	}

	private void OnSocialPlatformManagerInitComplete(){
		SocialPlatformManager.GetInstance ().OnSocialPlatformInitComplete -= OnSocialPlatformManagerInitComplete;
		socialPlatformManagerInitDone = true;
	}

	void StartGame()
	{
	}
	
	void LateUpdate()
	{
		BestHTTP.HTTPManager.OnUpdate ();
	}
	
	//Create System
	void CreateSystems()
	{

		if (itemSystem == null) {
			itemSystem = new ItemSystem();			
		}

		if (_energySystem == null) {
			_energySystem = new EnergySystem();
		}

		// Loads saved item data once both systems are guaranteed to exist.
		ItemSystem.Deserialize ();
	}
}
