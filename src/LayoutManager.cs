/*
 * Holds references to the pet root, its battle-field UIAnchor, the play-field tk2dCameraAnchor and
 * the TileGameLayout under it. InitLayoutManager looks each one up by type.
 */
using UnityEngine;

public class LayoutManager : MonoBehaviour 
{
	private tk2dCameraAnchor _playFieldAnchor ;
	private Transform _petRootTransform ;
	private UIAnchor _battleFieldAnchor ;
	private TileGameLayout _tileGameLayout ;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	
	void InitLayoutManager()
	{
		_petRootTransform = GameObjectUtil.FindObjectByType < PetRootGroup > ( ) . transform ;
		_battleFieldAnchor = _petRootTransform . GetComponentInChildren < UIAnchor > ( ) ;
		_playFieldAnchor =  GameObjectUtil.FindObjectByType < tk2dCameraAnchor >( ) ; 
		// Depends on the camera anchor found on the previous line.
		_tileGameLayout = _playFieldAnchor . GetComponentInChildren < TileGameLayout > ( ) ;
	}
	
}
