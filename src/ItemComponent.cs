/*
 * Shows one shop item: SetLevelInfo keeps the ItemProperty and fills the localized name and
 * description, the price, an "xN" quantity when conbinQuantity is above 1 (3 gives "x3", 1 gives
 * empty), and the icon.
 */
using UnityEngine;
public class ItemComponent : GameBaseComponent {

	public ItemProperty itemData;
	public UITexture _itemTexture;
	public UILabel _itemName;
	public UILabel _itemPrice;
	public UILabel _itemDes;
	public UILabel _itemQuantity;
	
	protected override void Awake ()
	{
		base.Awake ();
	}

	public void UpdateTexture(Texture2D icon)
	{
		if(icon == null) return;
		
		_itemTexture.mainTexture = icon;
	}

	public void SetLevelInfo(ItemProperty _item)
	{
		itemData = _item;
		_itemName.text = Language.Get(_item.name);
		_itemPrice.text = _item.price.ToString();
		if(_item.conbinQuantity > 1)
			_itemQuantity.text = "x"+ _item.conbinQuantity;
		else
			_itemQuantity.text = string.Empty;
		_itemDes.text = Language.Get(_item.description);
		UpdateTexture(ConfigContext.Instance.GetTexture2D(_item.texture));
	}

}
