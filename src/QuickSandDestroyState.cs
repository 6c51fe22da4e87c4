/*
 * Removes a quick-sand tile in two steps. OnEnter clears the cell's stock flag, counts the column
 * destroy, tells the cell with no tile and mutes the tile. The first OnLateUpdate after that
 * clears the obstacle and sand flags, triggers refilling, marks the cell unfilled and changed, and
 * sets the manager's sandDestroied. It then scores, plays the sand effect and returns the tile to
 * the pool. _spawnTriggered, reset on each entry, makes that late step run once.
 */
using UnityEngine;

[System.Serializable]
public class QuickSandDestroyState : TileBaseState
{
    TileStateData _data;

    bool _spawnTriggered;

    public QuickSandDestroyState()
        : base()
    {
    }

    public override void InitState()
    {
        base.InitState();
        stateName = StateEnum.QuickSandDestroyState;
    }

    public override void OnEnter(object data)
    {
        if(_currentContainer != null)
        {
            _currentContainer.haveStockTile = false;
            _currentContainer.groundContainer.IncreaseDestroiedColumTileCount();
            _currentContainer.OnTileDestroied(null);
        }


        if (TileGameManager.Instance.activeTiles.Contains(tile))
        {
            TileGameManager.Instance.activeTiles.Remove(tile);
        }

        tile.Mute(true);

        _spawnTriggered = false;
    }

    /// <summary>
    /// Called from the machine's LateUpdate, which runs the current state's OnLateUpdate and then
    /// Reason every frame.
    /// </summary>
    public override void OnLateUpdate()
    {
        if (!_spawnTriggered)
        {
            _spawnTriggered = true;
            _currentContainer.isObstacle = false;
            _currentContainer.hasSand = false;
            TriggerToSpawnAll();

            _currentContainer.containerState = TileContainerStateEnum.Unfilled;
            _currentContainer.SetJustDestroiedMarkOn(4);
            _currentContainer.groundContainer.column.changed = true;
            TileGameManager.Instance.sandDestroied = true;

            TileGameManager.totalTileDestroyCount++;
            int score = TileGameManager.Instance.GetComboScore(ConfigContext.Instance.configFiles.scorePoint.destroyQuickSand);
            TileGameManager.Instance.IncreaseScoreCount(score);

            effect.QuickSand(_currentContainer.GetPosition());
            UnspawnMe();
        }
    }

    public override void OnExit()
    {
    }

}
