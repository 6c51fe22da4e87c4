/*
 * Carries the board cell and gesture that an item function acts on.
 */
using UnityEngine;
using FunctionLib_DataStruct;


	public class ItemStateDate
{
	public TileContainerBase tileContainerBase;
	public Gesture gesture;
	public bool useInGame = false;
	public ItemStateDate ()
	{
	}
}
