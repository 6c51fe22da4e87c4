using UnityEngine;
using System.Collections.Generic;
public class DailyGiftComponent : GameBaseComponent {

	public bool isToday;
	public GiftInfoData dailyGiftData;
	public TextMeshProController _dayLabel;
	public ImageButtonComponent _receiveButton;
	public UIGrid _giftGrid;
	
	private List<GiftComponent> _giftComponentList;
	protected override void Awake ()
	{
		base.Awake ();
		_giftComponentList = new List<GiftComponent>();
		// Every receive button asks the server for the day reward; the matching day is not passed.
		UIEventListener.Get(_receiveButton.gameObject).onClick += ReceiveHandle;
	}
	void ReceiveHandle (GameObject go)
	{
		SoundManager.PlaySFX(SoundManager.LoadFromGroup("Button"));
		ConnectionManager.Instance.SentDayRewardRequest();
	}
	/// <summary>
	/// Creates the gift components.
	/// </summary>
	/// <param name="_data">_data.</param>
	public void GreatGiftComponent(GiftInfoData _data)
	{
		dailyGiftData = _data;
		_dayLabel.text = Language.Get<int>("DailyGiftComponent.Label.dayLabel",_data.day);

		Transform giftTran = GameObjectUtil.LoadGameObject("Component/GiftComponent");
		for(int i = 0 ;i < _data.giftData.Count ;i ++)
		{
			GiftComponent _giftComponent = GameObjectUtil.InstantiateObject(giftTran).GetComponent<GiftComponent>();
			// Gifts are numbered in data order, so the grid shows them in that order.
			_giftComponent.name = "GiftComponent-"+i;
			_giftComponent.transform.parent  =_giftGrid.transform;
			_giftComponent.transform.localScale = Vector3.one;
			_giftComponent.transform.localPosition = Vector3.zero;
			_giftComponent.SetGiftInfo(_data.giftData[i]);
			_giftComponentList.Add(_giftComponent);
		}
		_giftGrid.Reposition();
	}

	/// <summary>
	/// Selecteds the day.
	/// </summary>
	/// <param name="isSelect">If set to <c>true</c> is select.</param>
	public void SelectedDay(bool isSelect)
	{

	}

	public void UpdateGiftButton(GetGiftEnum tmpEnum){
		// unAvai or none (a day not reached yet) disables the button and shows its back group;
		// getGift enables it with the front group; hasGift shows the check mark, button disabled.
		if(tmpEnum == GetGiftEnum.unAvai || tmpEnum == GetGiftEnum.none)
		{
			_receiveButton.EnableButton = false;
			_receiveButton.SelectButton = false;
			_receiveButton.EnableCheck = false;
		}else if(tmpEnum == GetGiftEnum.getGift)
		{
			_receiveButton.EnableButton = true;
			_receiveButton.SelectButton = true;
			_receiveButton.EnableCheck = false;
		}else
		{
			_receiveButton.EnableButton = false;
			_receiveButton.SelectButton = true;
			_receiveButton.EnableCheck = true;
		}
	}

}
