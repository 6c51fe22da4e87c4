/*
 * Shows an angry value as a row of sprites: setting UpdateAngryValue, directly or through
 * SetAngrySpriteValue, turns on the first value sprites and turns off the rest.
 */
using UnityEngine;
using System.Collections.Generic;
public class AngryComponent : GameBaseComponent
{
	public List<UISprite> _spriteList;
	private Transform _enemyAngryParticle;
	private float _moveTime = 1f;
	public int UpdateAngryValue
	{
		set
		{
			// -1, a null list or fewer sprites than RoundMax leaves the sprites as they are.
			if(value == -1 || _spriteList == null || _spriteList.Count < TileGameManager.Instance.RoundMax) return;
			// 0 or any value above 4 hides every sprite; 2 lights sprites 0 and 1.
			if(value == 0 || value >4)
			{
				foreach(UISprite v in _spriteList)
				{
					v.enabled =false;
				}
			}
			else
			{
				for(int i = 0 ;i < _spriteList.Count ;i ++)
				{
					if(i < value)
					{
						_spriteList[i].enabled = true;
					}
					else
					{
						_spriteList[i].enabled = false;
					}
				}
			}
		}
	}
	
	public void SetAngrySpriteValue(int value)
	{
		UpdateAngryValue = value;
	}
}
