/*
 * Destroys a color-star tile across two frames. OnEnter frees the tile's cell, books the tile in
 * tileMerge.tilesToBeDestroied, removes it from the active and blocker lists, then starts a Task
 * over UnspawnTileRoutine. The routine tells the cell, waits for the end of the frame, triggers
 * refilling, marks the cell unfilled and changed, awards the color-star score and returns the tile
 * to the pool. Meanwhile tile.destroying and the static totalTileDestroyCount stay raised. If the
 * task is stopped midway, OnExit lowers them.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class ColorStarDestroyState : TileBaseState
{
    float _destroyPause;
    TileStateData _data;

    tk2dTextMesh _label;

    Task _unspawnTileRoutine;
    Task _triggerContainerSliderCheckRoutine;


    public ColorStarDestroyState()
        : base()
    {
    }

    public override void InitState()
    {
        base.InitState();
        stateName = StateEnum.ColorStarDestroyState;
        // Tells the cells above, right, below and left of this cell that this tile is going. It
        // runs on every entry, because the machine calls InitState before each OnEnter.
        OnNeighbourDestroied(tile);
    }

    public override void OnEnter(object data)
    {

        _destroyPause = TileGameManager.Instance.configData.destroyPause;

        if (data != null)
        {
            _data = data as TileStateData;
            _label = _data.label;
        }

        _currentContainer.isObstacle = false;
        _currentContainer.haveStockTile = false;
        _currentContainer.groundContainer.IncreaseDestroiedColumTileCount();

        tile.Mute(true);
        // The Contains check keeps the tile from being listed twice when another path has already
        // booked it.
        if (!TileGameManager.Instance.tileMerge.tilesToBeDestroied.Contains(tile))
        {
            TileGameManager.Instance.tileMerge.tilesToBeDestroied.Add(tile);
        }


        if(TileGameManager.Instance.activeTiles.Contains(tile))
        {
            TileGameManager.Instance.activeTiles.Remove(tile);
        }

        if(TileGameManager.Instance.tileBlockers.Contains(tile))
        {
            TileGameManager.Instance.tileBlockers.Remove(tile);
        }


        _unspawnTileRoutine = new Task(UnspawnTileRoutine());


    }
    IEnumerator UnspawnTileRoutine()
    {
        tile.destroying = true;
        // Raised here and lowered after the end-of-frame wait. If the task is stopped in between,
        // OnExit lowers it instead, using the destroying flag to know it is still pending.
        TileGameManager.totalTileDestroyCount++;
        _currentContainer.OnTileDestroied(tile);

        // The cell stays filled and the count stays raised for the rest of this frame. Refilling
        // is only triggered after the wait.
        yield return new WaitForEndOfFrame();

        TriggerToSpawnAll();
        _currentContainer.containerState = TileContainerStateEnum.Unfilled;
        _currentContainer.SetJustDestroiedMarkOn(4);
        _currentContainer.groundContainer.column.changed = true;
        tile.Hide();
        TileGameManager.totalTileDestroyCount--;
        int score = TileGameManager.Instance.GetComboScore(ConfigContext.Instance.configFiles.scorePoint.destroyColorStar);
        TileGameManager.Instance.IncreaseScoreCount(score);

        tile.destroying = false;
        UnspawnMe();
        yield return null;
    }

    public override void OnExit()
    {

        // Stopping early skips the score and the unspawn; the pending count and flag are released.
        if (_unspawnTileRoutine != null && _unspawnTileRoutine.Running)
        {
            _unspawnTileRoutine.Stop();
            if (tile.destroying)
            {
                TileGameManager.totalTileDestroyCount--;
                tile.destroying = false;
            }
        }


    }

}
