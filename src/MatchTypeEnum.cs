using UnityEngine;

/// <summary>
/// Match type of the MatchBase family.
/// </summary>
public enum MatchTypeEnum
{
	None							= 0,
}
