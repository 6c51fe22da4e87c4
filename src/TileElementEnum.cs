using UnityEngine;

/// <summary>
/// Element (colour) of a tile. 0 is no element and 1 to 6 are the six colours, so a random colour
/// is (TileElementEnum)Random.Range(1, count). TotalElements marks "no real element". The other
/// names are sprite names.
/// </summary>
public enum TileElementEnum
{
	None							= 0,
	TileFire						= 1,
	TileFlower						= 2,
	TileMashroom					= 3,
	TileSun							= 4,
	TileTree						= 5,
	TileWater						= 6,
	TotalElements					= 7,
	RainbowPotion					= 8,
	TileFireHorizontalSpecial		= 9,
	TileFlowerHorizontalSpecial		= 10,
	TileMashroomHorizontalSpecial	= 11,
	TileSunHorizontalSpecial		= 12,
	TileTreeHorizontalSpecial		= 13,
	TileWaterHorizontalSpecial		= 14,
	TileFireVerticalSpecial			= 15,
	TileFlowerVerticalSpecial		= 16,
	TileMashroomVerticalSpecial		= 17,
	TileSunVerticalSpecial			= 18,
	TileTreeVerticalSpecial			= 19,
	TileWaterVerticalSpecial		= 20,
	TileFireTSpecial				= 21,
	TileFlowerTSpecial				= 22,
	TileMashroomTSpecial			= 23,
	TileSunTSpecial					= 24,
	TileTreeTSpecial				= 25,
	TileWaterTSpecial				= 26,
}
