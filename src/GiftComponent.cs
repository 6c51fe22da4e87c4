/*
 * Shows one gift: the count label first, then an icon chosen by the item type of giftID, which is
 * a fixed gold icon for Gold and the item's configured texture otherwise. An unknown item or a
 * missing texture leaves the icon unchanged.
 */
using UnityEngine;
public class GiftComponent : GameBaseComponent {

	public UITexture _giftTexture;
	public TextMeshProController _giftLabel;
	
	
	protected override void Awake ()
	{
		base.Awake ();
	}

	public void SetGiftInfo(GiftData _data)
	{

		_giftLabel.text = _data.giftCount.ToString();
		Texture2D tmpTexture;
		ItemType tmpType =GameManager.Instance().ItemSystem.GetItemTypeByID(_data.giftID);
		if(tmpType == ItemType.Gold)
		{
			tmpTexture = ConfigContext.Instance.GetTexture2D("Icon/Item/Gold");
		}else
		{
			ItemProperty _item = GameManager.Instance().ItemSystem.GetItemDataByType(tmpType);
			if(_item == null) return;
			tmpTexture = ConfigContext.Instance.GetTexture2D(_item.texture);
		}
		
		if(tmpTexture == null) return;
		_giftTexture.mainTexture = tmpTexture;
		
	}
}
