/*
 * Loads the coin property table from the Config/Coin_Config JSON resource when constructed, then
 * answers lookups by coin name or numeric id. Each lookup is a linear scan that returns the first
 * match.
 */
using UnityEngine;
using System.Collections.Generic;
using UniShare.Json;
using FunctionLib_DataStruct;

public class CoinFactory
{
	private bool _hasGetCoinConfig = false;
	private List<CoinProperty> _coinPropertyConfig;


	public CoinFactory ()
	{
		_coinPropertyConfig = new List<CoinProperty>();
		
		TextAsset textAsset  = (TextAsset)Resources.Load("Config/Coin_Config");
		if(textAsset != null)
		{
			_coinPropertyConfig.AddRange(JsonReader.Deserialize<CoinProperty[]>(textAsset.text));
		}
		else
		{
			Debug.LogError("Coin_Config not found!");
		}
		// Set even when the resource is missing, so it shows that a load was attempted, not that
		// any entries exist.
		_hasGetCoinConfig = true;
	}


	public bool HasGetCoinConfig
	{
		get{return _hasGetCoinConfig;}
	}

	public List<CoinProperty> CoinPropertyConfig
	{
		get{return _coinPropertyConfig;}
	}
	
	public CoinProperty GetCoinDataByType(CoinName type)
	{
		if(_coinPropertyConfig == null)
			return null;

		foreach(CoinProperty coinProperty in _coinPropertyConfig)
		{
			if(coinProperty.name == type)
			{
				return coinProperty; 
			}
		}
		return null;
	}

	public CoinName GetCoinTypeByID(int id)
	{
		CoinProperty coinProperty = GetCoinDataByID(id);
		if(coinProperty != null)
		{
			return coinProperty.name;
		}
		// An unknown id maps to CoinName.CountStart rather than null.
		return CoinName.CountStart;
	}

	private CoinProperty GetCoinDataByID(int id)
	{
		if(_coinPropertyConfig == null)
			return null;
		
		foreach(CoinProperty coinProperty in _coinPropertyConfig)
		{
			if(coinProperty.id == id)
			{
				return coinProperty; 
			}
		}
		return null;
	}
}
