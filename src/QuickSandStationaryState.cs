using UnityEngine;

public class QuickSandStationaryState : TileBaseState
{

    public QuickSandStationaryState()
        : base()
    {
    }

    /// <summary>
    /// Marks the cell as a filled obstacle holding sand, which caps spawning and drop info in the
    /// column. triggeredToSpawn is reset so the cell can spawn again after it clears.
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
