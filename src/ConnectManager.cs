/*
 * Declares a struct of four boolean switches and an enum whose default value, None, is zero.
 */
using UnityEngine;

public struct AdvSwitchStruct
{
	public bool chartBoost;
	public bool ratePopUp;
	public bool offerWall;
	public bool adMob;
}


public enum AdvertisementEnum
{
	None = 0,
	Chartboost = 1,
	AdMob = 2,
	TapJoy = 3,
	TapForTap = 4,
}
