using UnityEngine;

/// <summary>
/// Shape of a match. TileMatch ranks results by value, so the order is NoMatch lowest and MatchFive
/// highest.
/// </summary>
public enum TileMatchType
{
	NoMatch							= 0,
	MatchThree						= 1,
	MatchFour						= 2,
	MatchT							= 3,
	MatchL							= 4,
	MatchFive						= 5,
}
