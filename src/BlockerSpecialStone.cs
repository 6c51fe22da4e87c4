/*
 * Runs a stone blocker that takes several hits and shows its remaining durability in a text mesh.
 * Durability comes from the owner. While it is above 1, each qualifying neighbour destruction or
 * Destroy call lowers it, updates the text, plays the crack effect and counts one stone. At 1 or
 * below, DestroyMe does the immediate bookkeeping and sets _destroyedDone to false. The owner's
 * next LateUpdateEvent then frees the container, marks the column changed, adds the score and
 * unspawns the blocker.
 */
using tk2dRuntime.TileMap;
using UnityEngine;

public class BlockerSpecialStone : BlockerBase
{
    private Task _destroyRoutine;
    private tk2dTextMesh _txtMesh;

    /// <summary>
    /// False only between DestroyMe and the next LateUpdateEvent. It starts true, so OnLateUpdate
    /// does nothing while the stone is alive.
    /// </summary>
    private bool _destroyedDone;

    public BlockerSpecialStone(Blocker blocker)
    {
        ownerBlocker = blocker;
        ownerBlocker.LateUpdateEvent += OnLateUpdate;
        _txtMesh = ownerBlocker.GetComponentInChildren<tk2dTextMesh>();
        _stateMachine = blocker.stateMachine;
        InitBlocker();
    }

    private void InitBlocker()
    {
        if(TileGameManager.Instance.obstacleContainers.Contains(ownerBlocker.currentContainer)==false)
        {
            TileGameManager.Instance.obstacleContainers.Add(ownerBlocker.currentContainer);
        }
        _destroyedDone = true;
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
        ownerBlocker.blockerSprite.SetSprite(BlockerTypeEnum.SpecialStone.ToString());
    }

    void OnTileNeighbourDestroied(TileBehaviour destroiedTile)
    {
       
        // Specially destroyed tiles do not count, and neighbour destructions are ignored while the
        // owner's newlyConverted flag is set. Example: on separate qualifying hits, durability 3
        // drops to 2 and the text shows 2, the next hit gives 1, and the one after that calls
        // DestroyMe.
        if (destroiedTile != null && !destroiedTile.speciallyDestroied && !ownerBlocker.newlyConverted)
        {
            if (durability > 1)
            {
                durability--;
                ownerBlocker.SetNewlyConvert();
                _txtMesh.text = durability.ToString();
                //play stone break.
                effect.CrackStone(ownerBlocker.GetCurrentContainer().GetPosition());
                TileGameManager.Instance.IncreaseStoneCount(1);
            }
            else
            {
                DestroyMe();
            }
        }

    }

    public override void InitDurability()
    {
        durability = ownerBlocker.durability;
    }

    public override void Hit()
    {
    }

    public override void Destroy()
    {
        // Unlike the neighbour path, a direct Destroy checks neither newlyConverted nor
        // speciallyDestroied.
        if (durability > 1)
        {

            durability--;
            ownerBlocker.SetNewlyConvert();
            _txtMesh.text = durability.ToString();
            //play stone break.
            effect.CrackStone(ownerBlocker.GetCurrentContainer().GetPosition());
            TileGameManager.Instance.IncreaseStoneCount(1);
        }
        else
        {
            DestroyMe();
        }

    }

    void DestroyMe()
    {
        ownerBlocker.currentContainer.groundContainer.IncreaseDestroiedColumTileCount();
        ownerBlocker.Mute(true);
        TileGameManager.Instance.IncreaseStoneCount(1);
        TileGameManager.Instance.obstacleContainers.Remove(ownerBlocker.currentContainer);

        ownerBlocker.OnTileNeighbourDestroiedEvent -= OnTileNeighbourDestroied;
        tc= ownerBlocker.GetCurrentContainer();
        effect.CrackStone(tc.GetPosition());
        // The container is told a tile was destroyed, passing null because no tile object is
        // involved.
        tc.OnTileDestroied(null);
        _destroyedDone = false;
    }

    private void OnLateUpdate()
    {
        if (!_destroyedDone)
        {
            _destroyedDone = true;
            TriggerToSpawnAll();
            // Only at this point does the cell become Unfilled and stop being an obstacle.
            ownerBlocker.currentContainer.containerState = TileContainerStateEnum.Unfilled;
            ownerBlocker.currentContainer.isObstacle = false;
            ownerBlocker.currentContainer.SetJustDestroiedMarkOn(4);
            ownerBlocker.currentContainer.groundContainer.column.changed = true;

            ownerBlocker.LateUpdateEvent -= OnLateUpdate;

            int comboScore = TileGameManager.Instance.GetComboScore(ConfigContext.Instance.configFiles.scorePoint.GetDestroyScoreByBlockerType(ownerBlocker.blockerType));
            TileGameManager.Instance.IncreaseScoreCount(comboScore);
            ObjectPoolManager.Unspawn(ownerBlocker.gameObject);
        }
    }
}
