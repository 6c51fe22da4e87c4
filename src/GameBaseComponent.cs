/*
 * An empty subclass of GameUIBase that adds no members of its own.
 */
using UnityEngine;

public class GameBaseComponent : GameUIBase
{
}
