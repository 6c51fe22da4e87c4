/*
 * Runs the tutorial as a sequence of step masks, the children of stepTransfrom, indexed by a
 * 1-based number read from each name after its first four characters. Each step shows one mask,
 * may show a localized guide label, and enables only the level item whose type the step names. A
 * missing item, passing the last step, or SkipGuid ends the guide: all masks and the guide camera
 * are hidden, and only items listed in itemTypes are re-enabled.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GuideManager : MonoBehaviour 
{
	public bool hasMask = true;
	public Transform stepTransfrom;
	/// <summary>
	/// Toggles the mesh renderer found under camera in Init, so it works only after Awake.
	/// </summary>
	public bool isShow{
		set
		{
			meshRenderer.enabled = value;
		}
		get
		{
			return meshRenderer.enabled;
		}
	}
	public int currentStep;
	public GameObject camera;
	public MenuPanel menupanel;
	public List<ItemType> itemTypes;
	private MeshRenderer meshRenderer;
	private int _guideMask;
	private GameObject[] _masks;
	private static GuideManager instance;
	
	public static GuideManager Instance()
	{
		return instance;
	}
	
	
	void Awake () 
	{
		Init ();
	}
	

	
	void Init()
	{
		instance = this;
		meshRenderer = camera.GetComponentInChildren<MeshRenderer> ();
		_guideMask = LayerMaskUtil.GetRaycastLayer(LayerMaskEnum.GuideMask);
		_masks = new GameObject[stepTransfrom.childCount];
		foreach (Transform t in  stepTransfrom) 
		{
			// For example, a child whose name continues with "3" from index 4 lands in _masks[2].
			// The names must cover 1 to childCount or this indexing goes out of range.
			_masks[int.Parse(t.name.Substring(4)) - 1] = t.gameObject;
		}
		
	}
	void Start () 
	{
		ConditionConfig.Instance.hasColliderMask = true;
	}
	
	public int guideMask 
	{
		get
		{
			return _guideMask;
		}
	}
	
	public void WaitForMatchAndGoToNextStep()
	{
		// Rechecks one frame later and keeps rescheduling itself every frame until the board is
		// idle, then advances once.
		ScheduledTaskManager.main.WaitForFrame(1).Then((ScheduledTaskManagerDelegate)(delegate{
			if(! TileGameManager.Instance.moveLock 
		   		&& ! TileGameManager.Instance.quickSandInfecting
				&& ! TileGameManager.Instance.CheckTilesSliding() 
		   		&& TileGameManager.Instance.CheckIfTilesStill()
		   		&& ! TileGameManager.Instance.CheckTilsDropping()
		   		&& ! TileGameManager.Instance.inMoveState)
			{
				GoToNextStep();
			}
			else
			{
				WaitForMatchAndGoToNextStep();
			}
		}));
	}

	public void GoToNextStep()
	{
		if (menupanel != null) {
			menupanel._guideGroup.gameObject.SetActive(false);
		}
		if(_masks != null && _masks.Length > 0)
		{
			for(int i = 0; i < _masks.Length; ++i)
			{
				// Reaching the last index ends the guide, whether or not the last mask is the one
				// active. With three masks, an active index 0 moves to index 1, index 1 moves to
				// index 2, and an active index 2 calls SkipGuid.
				if(i == _masks.Length - 1)
				{
					SkipGuid();
					break;
				}
				if(_masks[i].activeSelf)
				{
					_masks[i].SetActive(false);
					_masks[i + 1].SetActive(true);
					StepInformation s = _masks[i + 1].GetComponent<StepInformation>();
					SetMenu(s);
					// Steps are 1-based, so showing mask i + 1 means step i + 2.
					currentStep = i + 2;
					SetCurrentLevelItemComponent();
					break;
				}
			}
		}
	}
	
	public void GoToStep(int step)
	{
		if (menupanel != null) {
			menupanel._guideGroup.gameObject.SetActive(false);
		}
		if(_masks != null && _masks.Length > 0)
		{
			foreach(GameObject g in _masks)
			{
				g.SetActive(false);
			}
		}
		// step is 1-based; currentStep and item locks change only if that mask has a
		// StepInformation.
		_masks[step - 1].SetActive(true);
		StepInformation s = _masks[step - 1].GetComponent<StepInformation>();
		if(s != null){
			SetMenu(s);
			currentStep = step;
			SetCurrentLevelItemComponent();
		}
	}
	
	private void SetMenu(StepInformation s)
	{
		s.Guide();
		// The guide label is shown only for steps with a non-empty key.
		if(s.key != String.Empty && menupanel != null)
		{
			menupanel._guideGroup.gameObject.SetActive(true);
			menupanel._guideLabel.text = Language.Get(s.key);
		}
	}
	
	private void SetCurrentLevelItemComponent()
	{
		ItemType itemType = _masks[currentStep - 1].GetComponent<StepInformation>().itemType;
		GameManager.Instance().ItemSystem.HasItem(ItemType.Hammer);
		
		
		if (menupanel != null)
		{
				foreach (LevelItemComponent levelItemComponent in menupanel._levelItemComponentList)
				{
					levelItemComponent.OpenCollider(false);
					levelItemComponent.forbit.enabled = true;
					
					
					// All items are locked first, then only the step's item is unlocked, and only
					// if the player owns one.
					if (levelItemComponent.itemType == itemType)
					{
						if (GameManager.Instance().ItemSystem.HasItem(levelItemComponent.itemType))
						{
							levelItemComponent.OpenCollider(true);
							levelItemComponent.forbit.enabled = false;
							
						}
						else
						{
							// Not owning the step's item ends the guide at once rather than
							// blocking the player.
							SkipGuid();
							return;
						}
					}
				}
			
		}
	}
	
	public void SkipGuid()
	{
		if(_masks != null && _masks.Length > 0)
		{
			foreach(GameObject g in _masks)
			{
				g.SetActive(false);
			}
		}
		
		if (menupanel != null)
		{
			foreach (LevelItemComponent levelItemComponent in menupanel._levelItemComponentList)
			{
				levelItemComponent.OpenCollider(false);
				levelItemComponent.forbit.enabled = true;
				
				// After the guide, only item types in itemTypes become usable again.
				if (itemTypes.Contains(levelItemComponent.itemType))
				{
					levelItemComponent.OpenCollider(true);
					levelItemComponent.forbit.enabled = false;
				}
				
			}
		}
		
		if (camera != null)
		{
			camera.SetActive(false);
		}
		
		if (menupanel != null)
		{
			menupanel._skipButton.gameObject.SetActive(false);
			menupanel._guideGroup.gameObject.SetActive(false);
		}
		
	}
}
