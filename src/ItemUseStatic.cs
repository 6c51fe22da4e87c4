using UnityEngine;

/// <summary>
/// What an item use did, sent to the HUD with OnUsedGameItem (or OnUsedGameItemGuide when a guide
/// mask stopped it): the item, and for the continue and score items the blood, moves and final
/// score it brought. inGameEnd marks a use made at the end of a game, which leaves the item bar as
/// it is.
/// </summary>
public class ItemUseStatic
{
    public ItemType itemType;
    public float addBlood;
    public int addMoves;
    public int addToScore;
    public bool inGameEnd;
}
