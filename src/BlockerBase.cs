using UnityEngine;

/// <summary>
/// Behaviour of one kind of cell blocker, made by Blocker.InitBlocker. Each kind listens to the
/// container events its Blocker relays and wears down in its own way; this base holds what they
/// share: the float score and the refill of the cell and the column below once the cell is free.
/// </summary>
public abstract class BlockerBase
{
    public Blocker ownerBlocker;
    protected TileStateMachine _stateMachine;
    protected Transform _transform;
    protected EffectLibrary effect;
    protected ShowScore showScore;
    protected int comboScore;
    protected bool destroied;
    public int durability;
    protected TileContainerBase tc;

    /// <summary>
    /// Called before ownerBlocker is set, so it makes only what needs no owner.
    /// </summary>
    protected void Init()
    {
        showScore = new ShowScore();
    }

    /// <summary>
    /// The same float text as a tile's (TileBaseState.GetScoreData), shown over the blocker.
    /// </summary>
    protected FloatScoreData GetScoreData(string score)
    {
        FloatScoreData data = new FloatScoreData
        {
            sizeFactor = 0.7f,
            floatSpeed = 0.5f,
            fadeInTime = 0.15f,
            displayTime = 0.7f,
            fadeOutTime = 0.25f,
            content = "+" + score,
            position = ownerBlocker.GetTransform().position
        };
        return data;
    }

    /// <summary>
    /// The blocker's cell has just been freed: like TileBaseState.TriggerToSpawnAll, the spawner
    /// is asked for one tile for it and one for each cell below that is empty or losing its tile,
    /// down to the first cell that nothing falls through. Nothing is asked while the column above
    /// is capped.
    /// </summary>
    protected void TriggerToSpawnAll()
    {
        SpawnDownwards(true);
    }

    /// <summary>
    /// An opened cage usually still holds its tile, so its own cell asks for a tile only when it is
    /// empty; the cells below, which the cage kept from being refilled, are asked for as above.
    /// </summary>
    protected void CageTriggerToSpawnAll()
    {
        SpawnDownwards(ownerBlocker.currentContainer.GetCurrentTileBesideSpawner() == null);
    }

    private void SpawnDownwards(bool ownCell)
    {
        TileContainerBase container = ownerBlocker.currentContainer;
        if (container.currentSpawner == null)
        {
            container.InitCurrentSpawner();
        }
        if (container.currentSpawner == null || HaveCapInColumn(container))
        {
            return;
        }
        if (ownCell)
        {
            AskSpawner(container);
        }
        foreach (TileContainerBase below in container.downwardContainers)
        {
            if (below.containerType == TileContainerTypeEnum.Solid || below.isCaged || below.isObstacle || below.isSpidered)
            {
                break;
            }
            if (below.containerType != TileContainerTypeEnum.Normal)
            {
                continue;
            }
            Tile tile = below.GetCurrentTileBesideSpawner();
            if (below.containerState == TileContainerStateEnum.Unfilled
                || (tile != null && tile.currentTile != null && tile.currentTile.TestDestroyState()))
            {
                AskSpawner(below);
            }
        }
    }

    private void AskSpawner(TileContainerBase container)
    {
        if (container.registeredTile == null && !container.triggeredToSpawn)
        {
            container.currentSpawner.OnContainerTileDestroy(container);
            container.triggeredToSpawn = true;
        }
    }

    /// <summary>
    /// As TileBaseState.HaveCapInColumn: anything above that tiles cannot fall through.
    /// </summary>
    private bool HaveCapInColumn(TileContainerBase container)
    {
        if (container.upwardContainers.Length <= 0)
        {
            container.InitContainersAllDirection();
        }
        foreach (TileContainerBase up in container.upwardContainers)
        {
            if (up.isObstacle || up.containerType == TileContainerTypeEnum.Solid || up.isSpidered || up.isCaged || up.hasSand)
            {
                return true;
            }
        }
        return false;
    }

    public abstract void InitDurability();

    public abstract void Hit();

    public abstract void Destroy();
}
