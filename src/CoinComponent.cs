/*
 * Shows one coin pack: SetCoinInfo keeps the CoinProperty, fills the amount and price labels from
 * localized formats, and sets the configured icon; a null texture leaves the old icon.
 */
using UnityEngine;
public class CoinComponent : GameBaseComponent {

	public CoinProperty coinData;
	public UITexture _coinTexture;
	public UILabel _coinName;
	public UILabel _coinPrice;

	protected override void Awake ()
	{
		base.Awake ();
	}

	public void UpdateTexture(Texture2D icon)
	{
		if(icon == null) return;
		
		_coinTexture.mainTexture = icon;
	}

	public void SetCoinInfo(CoinProperty _coin)
	{
		coinData = _coin;
		_coinName.text = Language.Get<int>("SureBuyPanel.Label.AddCoinLabel",_coin.addCount);
		_coinPrice.text = Language.Get<float>("ShopPanel.Label.priceFormat",_coin.price);
		UpdateTexture(ConfigContext.Instance.GetTexture2D(_coin.texture));
	}

}
