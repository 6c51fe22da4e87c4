/*
 * Runs a one-hit stone that turns into cracked stone instead of leaving. A neighbour destruction
 * that is not special, or a direct Destroy, counts one stone and calls DestroyRoutine, which runs
 * at once. DestroyRoutine unsubscribes from the neighbour event, plays the crack effect, adds a
 * combo score, and switches the owner's type to CrackedStone with the newly-converted flag set.
 */
using UnityEngine;

public class BlockerStone : BlockerBase
{
    private float _destroyPause;

    public BlockerStone(Blocker blocker)
    {
        ownerBlocker = blocker;
        _stateMachine = blocker.stateMachine;
        InitBlocker();
    }

    private void InitBlocker()
    {
        // The cell joins the shared obstacle list once and is marked Filled and an obstacle;
        // nothing in this class clears these settings.
        if (!TileGameManager.Instance.obstacleContainers.Contains(ownerBlocker.currentContainer))
        {
            TileGameManager.Instance.obstacleContainers.Add(ownerBlocker.currentContainer);
        }
        ownerBlocker.OnTileNeighbourDestroiedEvent += OnTileNeighbourDestroied;
        ownerBlocker.currentContainer.isObstacle = true;
        ownerBlocker.currentContainer.containerState = TileContainerStateEnum.Filled;
        DressMe();
        InitDurability();

        //cache effect library
        effect = EffectLibrary.GetInstance();
    }

    private void DressMe()
    {
        ownerBlocker.blockerSprite.SetSprite(BlockerTypeEnum.Stone.ToString());
    }

    void OnTileNeighbourDestroied(TileBehaviour destroiedTile)
    {
        if (destroiedTile != null&&!destroiedTile.speciallyDestroied)
        {
            _destroyPause = TileGameManager.Instance.configData.destroyPause;
            TileGameManager.Instance.IncreaseStoneCount(1);

            DestroyRoutine();
        }
    }

    private void CovertToCrackedStone()
    {
        ownerBlocker.blockerType=BlockerTypeEnum.CrackedStone;
        ownerBlocker.SetNewlyConvert();
    }

    public override void InitDurability()
    {
    }

    public override void Hit()
    {

    }

    public override void Destroy()
    {
        
        TileGameManager.Instance.IncreaseStoneCount(1);
        DestroyRoutine();
    }

    private void DestroyRoutine()
    {


        if (ownerBlocker.name == "Blocker_81")
        {
            Debug.LogError("in destroy!!!!actually convert!!");
        }
        ownerBlocker.OnTileNeighbourDestroiedEvent -= OnTileNeighbourDestroied;
        TileContainerBase tc = ownerBlocker.GetCurrentContainer();
        effect.CrackStone(tc.GetPosition());
        // The score is looked up before CovertToCrackedStone runs, so it uses the Stone type's
        // value; swapping the two calls would score it as CrackedStone.
        int comboScore = TileGameManager.Instance.GetComboScore(ConfigContext.Instance.configFiles.scorePoint.GetDestroyScoreByBlockerType(ownerBlocker.blockerType));
        TileGameManager.Instance.IncreaseScoreCount(comboScore);



        CovertToCrackedStone();
    }
}
