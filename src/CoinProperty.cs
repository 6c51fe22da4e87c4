/*
 * Plain data record for a coin: identifier, CoinName, added count, price and texture.
 */
using UnityEngine;

public class CoinProperty
{
	public int id;
  public CoinName name;
  public int addCount;
	public float price;
  public string texture;
}
