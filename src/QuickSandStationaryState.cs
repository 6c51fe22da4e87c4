using UnityEngine;

public class QuickSandStationaryState : TileBaseState
{

    public QuickSandStationaryState()
        : base()
    {
    }

    /// <summary>
    /// Marks the cell as a filled obstacle holding sand, which caps spawning and drop info in the
    /// column, and the cells below it as isolated. triggeredToSpawn is reset so the cell can spawn again after it clears.
    /// </summary>
    public override void InitState()
    {
        base.InitState();
        stateName = StateEnum.QuickSandStationaryState;
        _currentContainer.containerState = TileContainerStateEnum.Filled;
        _currentContainer.isObstacle = true;
        _currentContainer.haveStockTile = false;
        _currentContainer.hasSand = true;
        _currentContainer.triggeredToSpawn = false;
        // The cells below can no longer be reached from the spawner: they are filled by sliding in.
        foreach (TileContainerBase below in _currentContainer.downwardContainers)
        {
            if (below.containerType == TileContainerTypeEnum.Normal) below.isIsolated = true;
        }
    }


    public override void OnEnter(object data)
    {

    }


    public override void OnExit()
    {
        _currentContainer.hasSand = false;
        _currentContainer.isObstacle = false;

    }
}
