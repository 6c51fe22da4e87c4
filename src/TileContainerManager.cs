/*
 * Collects every TileContainerBase on this object and its children in Awake and exposes them
 * read-only. The spawner list starts empty, and its property returns the same list, so other code
 * can fill it.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Tile container manager.
/// </summary>
public class TileContainerManager : MonoBehaviour
{
	#region Class Private Values
	
	/// <summary>
	/// The tile containers under this object.
	/// </summary>
	private TileContainerBase[] _tileContainerList;
	public TileContainerBase[] tileContainerList
	{
		get
		{
			return _tileContainerList;
		}
	}
	
	private List<TileContainerBase> _tileSpawnerList;
	public List<TileContainerBase> tileSpawnerList
	{
		get
		{
			return _tileSpawnerList;
		}
	}
	#endregion
		
	#region Class Functions
	//Awake
	protected void Awake()
	{
		_tileContainerList = GetComponentsInChildren<TileContainerBase>();
		_tileSpawnerList = new List<TileContainerBase>();
	}
	#endregion
		
}
