/*
 * Loads a fixed set of board and actor prefabs through GameObjectUtil, gives each one an
 * ObjectPoolManager pool with its own count, and returns either the prefabs or their pooled object
 * lists through getters. The shared instance is created on first use. InitObjectPool must run on
 * it before the list getters are used, because those getters dereference the stored prefabs. Clear
 * drops both the prefabs and the instance, so the next access to Instance starts with empty
 * fields.
 */
using System.Collections.Generic;
using UnityEngine;

public class AssetLibrary {

    static AssetLibrary 	_instance				= null;

    private Transform 		_tilePrefab				= null;
	private Transform 		_tileBlockerPrefab		= null;
	private Transform 		_itemPrefab				= null;
	private Transform 		_choseParticle			= null;
	private Transform 		_hamster				= null;
	private Transform 		_evilness				= null;
	private Transform 		_dog					= null;
	private Transform 		_explosionPrefab		= null;


    /// <summary>
    /// Created on first access. After Clear, the next access builds a new object whose prefab
    /// fields stay null until InitObjectPool runs again.
    /// </summary>
    internal static AssetLibrary Instance {
        get {
            if (_instance == null) {
                _instance = new AssetLibrary();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Only the references held here are dropped. This method makes no ObjectPoolManager call, so
    /// it does not touch the pools that InitObjectPool registered.
    /// </summary>
    public void Clear()
    {
        _tilePrefab = null;
        _tileBlockerPrefab = null;
        _itemPrefab = null;
        _choseParticle = null;
        _hamster = null;
        _evilness = null;
        _dog = null;
        _explosionPrefab = null;
        _instance = null;
    }

    /// <summary>
    /// Each prefab is loaded and then passed to ObjectPoolManager.New with a count. For example,
    /// tiles get 100, blockers 80 and each of the three actors 1.
    /// </summary>
    public void InitObjectPool()
    {
        _tilePrefab = GameObjectUtil.LoadGameObject("Tiles/Tile");
        ObjectPoolManager.New(_tilePrefab, 100);

        _tileBlockerPrefab = GameObjectUtil.LoadGameObject("Blockers/TileBlocker");
        ObjectPoolManager.New(_tileBlockerPrefab, 80);

        _itemPrefab = GameObjectUtil.LoadGameObject("Tiles/Item");
		ObjectPoolManager.New(_itemPrefab, 10);

		_hamster = GameObjectUtil.LoadGameObject("Actors/Marty");
		ObjectPoolManager.New(_hamster, 1);


		_evilness = GameObjectUtil.LoadGameObject("Actors/Evilness");
		ObjectPoolManager.New(_evilness, 1);

		_dog = GameObjectUtil.LoadGameObject("Actors/Dog");
		ObjectPoolManager.New(_dog, 1);


		_choseParticle = GameObjectUtil.LoadGameObject("Effect/Prefab/bianse");
		ObjectPoolManager.New(_choseParticle, 2);

		this.LoadItemsPrefabs();
    }

    /// <summary>
    /// If InitObjectPool has not set _tilePrefab on this instance, reading .gameObject throws a
    /// NullReferenceException. The same holds for the item and blocker list getters below.
    /// </summary>
    public List<GameObject> GetTileList()
    {
        return ObjectPoolManager.GetList(_tilePrefab.gameObject);
    }

    public List<GameObject> GetItemList()
    {
        return ObjectPoolManager.GetList(_itemPrefab.gameObject);
    }

    public List<GameObject> GetTileBlockerList()
    {
        return ObjectPoolManager.GetList(_tileBlockerPrefab.gameObject);
    }

	private void LoadItemsPrefabs()
    {
    }

    public Transform GetTilePrefab()
    {
        // Unity's overloaded == treats a destroyed object as null. This check therefore hands the
        // caller a real null when the stored prefab has been destroyed. The getters below use the
        // same pattern.
        return _tilePrefab == null ? null : _tilePrefab;
    }

    public Transform GetTileBlocker()
    {
        return _tileBlockerPrefab == null ? null : _tileBlockerPrefab;
    }

    public Transform GetItemPrefab()
    {
        return _itemPrefab == null ? null : _itemPrefab;
    }

    public Transform GetChoseEffectPrefab()
    {
        return _choseParticle == null ? null : _choseParticle;
    }

    public Transform GetValueUpLabelPrefab()
    {
        return null;
    }

    public Transform GetHamsterPrefab()
    {
        return _hamster == null ? null : _hamster;
    }

    public Transform GetEvilnessPrefab()
    {
        return _evilness == null ? null : _evilness;
    }

	public Transform GetDogPrefab()
	{
		return _dog == null ? null : _dog;
	}
}
