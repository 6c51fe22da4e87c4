/*
 * Fills a UITable with one entry per ItemProperty, keeps the entries in _levelItemComponentList,
 * and orders them so items in stock come before empty ones. Clicking an entry opens the use panel
 * when its count is above zero, and the buy panel otherwise. RefreshAllGameItem and
 * RefreshGameItem read counts from the item system, and ToSortItems reorders the entries
 * afterwards.
 */
using UnityEngine;
using System.Collections.Generic;
public class BackpackComponent : GameBaseComponent {

	private UITable _backpackTable;

	public List<LevelItemComponent> _levelItemComponentList;

	protected override void Awake ()
	{
		base.Awake ();
		// Awake creates the list and finds the BackpackTable child, so InitBackpackItem has to run
		// after Awake.
		_levelItemComponentList=new List<LevelItemComponent>();
		_backpackTable = _transform.FindChild("BackpackTable").GetComponent<UITable>();
	}

	public void InitBackpackItem(List<ItemProperty> _list)
	{
		if(_list == null || _list.Count  <= 0) return;

		// The prefab is loaded once and instantiated once per item; each copy is parented to the
		// table at unit scale so the table can lay it out.
		Transform backPackTran = GameObjectUtil.LoadGameObject("Component/BagItemComponent");
		for (int i = 0; i < _list.Count; i++) {
			LevelItemComponent itemComp=GameObjectUtil.InstantiateObject(backPackTran).GetComponent<LevelItemComponent>();
			itemComp.transform.parent=_backpackTable.transform;
			itemComp.transform.localScale=Vector3.one;
			itemComp.UpdateComponent(_list[i]);
			_levelItemComponentList.Add(itemComp);
			UIEventListener.Get(itemComp.gameObject).onClick+=AddItemHandle;
		}
		SortItems (_levelItemComponentList);
	}

	private void AddItemHandle(GameObject go)
	{
		SoundManager.PlaySFX(SoundManager.LoadFromGroup("Button"));
		LevelItemComponent itemComp = go.GetComponent<LevelItemComponent>();
		WindowInfo sureBuy=new WindowInfo();
		sureBuy.parentPanel=UIPanelEnum.BackpackPanel;
		if(itemComp.ItemCount > 0)
		{
			sureBuy.itemType = itemComp.itemType;
			PanelController.DisplayPanel(UIPanelEnum.SureUsePanel,sureBuy);
		}else
		{
			sureBuy.parentPanel=UIPanelEnum.BackpackPanel;
			sureBuy.shopTypeEnum = ShopTypeEnum.Item;
			sureBuy.itemType = itemComp.itemType;
			PanelController.DisplayPanel(UIPanelEnum.SureBuyPanel,sureBuy);
		}
	}

	public void RefreshAllGameItem()
	{
		for (int i = 0; i < _levelItemComponentList.Count; i++) {
			_levelItemComponentList[i].ItemCount = GameManager.Instance().ItemSystem.GetItemCount(_levelItemComponentList[i].itemType);
		}
	}

	public void RefreshGameItem(object obj)
	{
		if(obj == null) return;
		// obj carries the item type as a number; only the first entry of that type gets its count
		// refreshed.
		ItemType tmpType = (ItemType)(int)obj;

		for (int i = 0; i < _levelItemComponentList.Count; i++) {
			if(_levelItemComponentList[i].itemType == tmpType)
			{
				_levelItemComponentList[i].ItemCount = GameManager.Instance().ItemSystem.GetItemCount(tmpType);
				return;
			}
		}
	}

	public void ToSortItems()
	{
		if(_levelItemComponentList == null || _levelItemComponentList.Count <= 0) return;
		SortItems (_levelItemComponentList);
	}
	
	private void SortItems(List<LevelItemComponent> _compList){
		
		if(_compList == null || _compList.Count <=0) return;
		// Entries with a count of 0 or less are collected, removed, then appended at the end, so
		// stocked entries keep their order first: counts [3,0,5] become [3,5,0].
		List<LevelItemComponent> _emptyItemlList= new List<LevelItemComponent>();
		for(int i = 0 ;i < _compList.Count ;i ++)
		{
			int count = _compList[i].ItemCount;
			if(count <=0)
			{
				_emptyItemlList.Add(_compList[i]);
			}
		}
		
		for(int i =0 ;i < _emptyItemlList.Count ;i ++)
		{
			for(int j = 0 ;j < _compList.Count ;j ++)
			{
				if(_emptyItemlList[i].itemType == _compList[j].itemType)
				{
					_compList.Remove(_compList[j]);
				}
			}
		}
		
		// Names are rewritten with each entry's new index before Reposition lays the table out
		// again.
		for(int i = 0 ;i < _compList.Count ;i ++)
		{
			_compList[i].name ="BackItemComponent"+i;
		}
		
		for(int i = 0 ;i < _emptyItemlList.Count ;i ++)
		{
			_compList.Add(_emptyItemlList[i]);
			_compList[_compList.Count - 1].name = "LevelItemComponent"+(_compList.Count - 1);
		}
		_backpackTable.Reposition();
	}

}
