/*
 * Base for tile states run by TileStateMachine. The machine sets tile and ownerStateMachine, calls
 * InitState then OnEnter when it enters the state, and calls OnExit then OnStateComplete when it
 * leaves. InitState caches layer masks, the tile's transform and ray caster, and finds the cell
 * under the tile with a forward ray. Shared helpers then use that cell: walking upward cells to
 * record drop moves and slide counts, asking spawners to refill emptied cells, notifying
 * neighbouring cells, and resetting the tile before returning it to the pool.
 */
using UnityEngine;
using System;

[System.Serializable]
public class TileBaseState
{
    public delegate void PetStateEventHandler(object userData);
    /// <summary>
    /// Raised by StateComplete. AddState subscribes the machine's OnStateComplete, which forwards
    /// the state to OnStateCompleteEvent.
    /// </summary>
    public event PetStateEventHandler OnStateCompleted;

    public StateEnum stateName;
    public TileStateMachine ownerStateMachine;
    public InterruptLevelEnum interrupt;
    public Tile tile;
    protected TileContainerBase _oldContainer;
    protected TileContainerBase _currentContainer;
    protected RayCaster _rayCaster;
    protected Transform _transform;
    protected int _cLayerMask;
    protected int _tLayerMask;
    protected int _bLayerMask;

    protected EffectLibrary effect;
    protected ShowScore showScore;
    /// <summary>
    /// User data attached to a queued sequence step. ProcessStateCollection sets it, and
    /// GoToNextStateInSequecne reads it back as the OnEnter data.
    /// </summary>
    private object _dataObject;

    private Vector3 upOffset;
    /// <summary>
    /// Start of the upward container ray, half a tile above the tile's position. UpdateCastPoints
    /// recomputes it before each walk because the tile moves.
    /// </summary>
    private Vector3 upCastPoint;

    /// <summary>
    /// Set by KeepGetCurrentContainer once a cell is found, and reported by WaitGetContainer
    /// through waitGetContainerDele.
    /// </summary>
    protected bool _gotContainer;
    protected UntilTaskPredicate waitGetContainerDele;

    public TileBaseState()
    {
    }

    protected void StateComplete(object data)
    {
        if (OnStateCompleted != null)
        {
            OnStateCompleted(data);
        }
    }

    /// <summary>
    /// Runs on every entry, not once: both GoToState paths call it before OnEnter, so the cell is
    /// looked up again at the tile's current position.
    /// </summary>
    public virtual void InitState()
    {
        _cLayerMask = LayerMaskUtil.GetRaycastLayer(LayerMaskEnum.TileContainer);
        _tLayerMask = LayerMaskUtil.GetRaycastLayer(LayerMaskEnum.Tile);
        _bLayerMask = LayerMaskUtil.GetRaycastLayer(LayerMaskEnum.Blocker);
        showScore = new ShowScore();
        waitGetContainerDele = new UntilTaskPredicate(WaitGetContainer);
        _transform = tile.GetTransform();
        _rayCaster = tile.GetRayCaster();
        // Needs _rayCaster and _cLayerMask from the lines above. It is null if the forward ray
        // hits no cell.
        _currentContainer = GetCurrentContainer();
        effect = EffectLibrary.GetInstance();
        tile.currentContainer = _currentContainer;
        if (tile.currentTile != null)
        {
        }

        UpdateCastPoints();
    }

    /// <summary>
    /// Builds a floating score label at the tile's position with fixed timings and "+" put before
    /// content, so "50" shows as "+50".
    /// </summary>
    protected FloatScoreData GetScoreData(string content)
    {
        FloatScoreData data = new FloatScoreData
        {
            sizeFactor = 0.7f,
            floatSpeed = 0.5f,
            fadeInTime = 0.15f,
            displayTime = 0.7f,
            fadeOutTime = 0.25f,
            content = "+" + content,
            tile = tile,
            position = tile.GetPosition()
        };
        return data;
    }

    /// <summary>
    /// A null argument is ignored, so it cannot clear earlier data; ResetState is what clears it.
    /// </summary>
    public void SetDataObject(object obj)
    {
        if (obj != null)
        {
            _dataObject = obj;
        }
    }

    public object GetDataObject()
    {
        if (_dataObject != null)
        {
            return _dataObject;
        }
        return null;
    }

    public void ResetState()
    {
        _dataObject = null;

    }

    /// <summary>
    /// Resets the tile's flags before handing the object to the pool, so it comes back with default
    /// flags when spawned again.
    /// </summary>
    public void UnspawnMe()
    {
        ResetMe();
        ObjectPoolManager.Unspawn(tile.gameObject);
    }

    private void ResetMe()
    {
        tile.Mute(false);
        tile.Show();
        tile.newlySpawned = true;
        tile.newlyConverted = false;
        tile.isBookedForConvert = false;
        tile.isBookedForSlide = false;
        tile.convertedByFive = false;
        tile.doubleSpecialType = DoubleSpecialEnum.None;
        tile.isBlocked = false;
        // Color-star and quick-sand tiles keep their type; every other type falls back to Normal.
        if (tile.tileType == TileTypeEnum.ColorStar || tile.tileType == TileTypeEnum.QuickSand)
        {

        }
        else
        {
            tile.tileType = TileTypeEnum.Normal;
        }


        // Clears the target cell's registration whichever tile holds it, unlike
        // CleanUpTargetContainer, which clears it only for this tile.
        if (tile.targetContainer != null && tile.targetContainer.registeredTile != null)
        {
            tile.targetContainer.registeredTile = null;
        }




    }
    /// <summary>
    /// Releases the target cell. The registration is cleared only if this tile holds it, while the
    /// booking flag is always cleared.
    /// </summary>
    public void CleanUpTargetContainer()
    {
        if (tile.targetContainer != null)
        {
            if (tile.targetContainer.registeredTile == tile)
            {
                tile.targetContainer.registeredTile = null;
            }

            tile.targetContainer.isBooked = false;
        }

    }

    /// <summary>
    /// Clears the data object before raising the event, so listeners get the state with no data
    /// attached.
    /// </summary>
    public void OnStateComplete()
    {
        ResetState();
        StateComplete(this);
    }

    private void UpdateCastPoints()
    {
        upOffset = new Vector3(0, tile.GetTileSize().y * 0.5f, 0);
        upCastPoint = tile.GetTransform().position + upOffset;
    }

    /// <summary>
    /// True when any upward cell is an obstacle, solid, spidered, caged or holds sand. An empty
    /// upward list first triggers InitContainersAllDirection; if it is still empty, the result is
    /// false. The spawn triggers use this to skip a refill when such a cell sits above.
    /// </summary>
    public bool HaveCapInColumn()
    {
        bool haveCap = false;
        if (_currentContainer.upwardContainers.Length <= 0)
        {
            _currentContainer.InitContainersAllDirection();
        }
        TileContainerBase[] upConts = _currentContainer.upwardContainers;
        foreach (TileContainerBase container in upConts)
        {
            if (container.isObstacle == true || container.containerType == TileContainerTypeEnum.Solid || container.isSpidered || container.isCaged || container.hasSand)
            {
                haveCap = true;
                break;

            }
        }

        return haveCap;
    }

    /// <summary>
    /// Casts forward on the container layer and returns the cell component of the hit. It returns
    /// null if nothing is hit or the ray caster is missing, logging an error in the latter case.
    /// </summary>
    protected TileContainerBase GetCurrentContainer()
    {
        TileContainerBase container = null;

        if (_rayCaster != null)
        {


            RaycastHit2D containerHit = _rayCaster.CastRayForward(_cLayerMask);




            if (containerHit.collider != null)
            {
                container = containerHit.collider.GetComponent<TileContainerBase>();
            }
        }
        else
        {
            Debug.LogError("ray caster not inited.");
        }


        return container;
    }

    public void UpdateMoveInfoUpwards()
    {
        #region from stack

        UpdateInfoToContainers();



        #endregion
    }

    /// <summary>
    /// Re-finds the cell and gives it a slide count if it is a trigger point or isolated, plus a
    /// one-unit drop move from this tile. It then walks the cells hit by the upward ray, up to 30
    /// units from the cast point, giving each the same. The walk stops at the first obstacle,
    /// caged, sand, spidered or solid cell. For example, with three cells hit and the second caged,
    /// only the first gets a move.
    /// </summary>
    public void UpdateSlideMoveInfoUpwards()
    {
        UpdateCastPoints();
        _currentContainer = GetCurrentContainer();

        if (_currentContainer.isTriggerPoint || _currentContainer.isIsolated)
        {
            _currentContainer.IncreaseSlideCount();
        }


        Move m = new Move();
        m.unit = 1;
        m.sourceTile = tile;
        _currentContainer.AddDropMoveInfo(m);


        RaycastHit2D[] hitArrayUp = _rayCaster.CastRayUpAll(upCastPoint, 30f, _cLayerMask);

        if (hitArrayUp != null && hitArrayUp.Length > 0)
        {
            foreach (RaycastHit2D up in hitArrayUp)
            {
                TileContainerBase container = up.collider.GetComponent<TileContainerBase>();
                if (container.isObstacle || container.isCaged || container.hasSand || container.isSpidered || container.containerType == TileContainerTypeEnum.Solid)
                {
                    return;
                }
                if (container.isTriggerPoint || container.isIsolated)
                {
                    container.IncreaseSlideCount();
                }
                Move m1 = new Move();
                m1.unit = 1;
                m1.sourceTile = tile;
                container.AddDropMoveInfo(m1);


            }
        }
        return;
    }

    /// <summary>
    /// Same upward walk as UpdateSlideMoveInfoUpwards, except the tile's own cell gets no drop
    /// move, only the slide count when it is a trigger point or isolated.
    /// </summary>
    public void UpdateInfoToContainers()
    {
        UpdateCastPoints();
        _currentContainer = GetCurrentContainer();


        if (_currentContainer.isTriggerPoint || _currentContainer.isIsolated)
        {
            _currentContainer.IncreaseSlideCount();
        }


        RaycastHit2D[] hitArrayUp = _rayCaster.CastRayUpAll(upCastPoint, 30f, _cLayerMask);
        if (hitArrayUp != null && hitArrayUp.Length > 0)
        {
            foreach (RaycastHit2D up in hitArrayUp)
            {
                TileContainerBase container = up.collider.GetComponent<TileContainerBase>();
                if (container.isObstacle || container.isCaged || container.hasSand || container.isSpidered || container.containerType == TileContainerTypeEnum.Solid)
                {
                    return;
                }
                if (container.isTriggerPoint || container.isIsolated)
                {
                    container.IncreaseSlideCount();
                }
                Move m1 = new Move();
                m1.unit = 1;
                m1.sourceTile = tile;
                container.AddDropMoveInfo(m1);


            }
        }
        return;
    }

    /// <summary>
    /// Uses the cached _currentContainer without looking it up again. It walks its upward cells and
    /// dequeues one drop move from each isolated cell that has any, stopping at the first obstacle,
    /// solid or filled cell.
    /// </summary>
    public void PostCheckIsolatedContainers()
    {
        TileContainerBase[] upConts = _currentContainer.upwardContainers;
        foreach (TileContainerBase container in upConts)
        {
            if (container.isObstacle || container.containerType == TileContainerTypeEnum.Solid || container.containerState == TileContainerStateEnum.Filled)
            {
                return;
            }

            if (container.isIsolated)
            {
                if (container.dropMoveInfo.Count > 0)
                {
                    container.dropMoveInfo.Dequeue();
                }

            }
        }

        return;
    }

    /// <summary>
    /// Looks the cell up if none is cached; if there is still none, no neighbour is told.
    /// </summary>
    public void OnNeighbourDestroied(TileBehaviour destroiedTile)
    {
        if (_currentContainer == null)
        {
            _currentContainer = GetCurrentContainer();
        }
        if (_currentContainer != null)
        {
            if (_currentContainer.neighborUp != null)
            {
                _currentContainer.neighborUp.OnTileNeighbourDestroied(destroiedTile);
            }
            if (_currentContainer.neighborRight != null)
            {
                _currentContainer.neighborRight.OnTileNeighbourDestroied(destroiedTile);
            }
            if (_currentContainer.neighborDown != null)
            {
                _currentContainer.neighborDown.OnTileNeighbourDestroied(destroiedTile);
            }
            if (_currentContainer.neighborLeft != null)
            {
                _currentContainer.neighborLeft.OnTileNeighbourDestroied(destroiedTile);
            }

        }
    }
    /// <summary>
    /// Asks the cell's spawner for one refill and sets triggeredToSpawn, so repeat calls do nothing
    /// until that flag is cleared elsewhere. The spawner is looked up lazily, and nothing happens
    /// with no spawner or with a cap above.
    /// </summary>
    protected void TriggerToSpawn()
    {
        if (_currentContainer.currentSpawner == null)
        {
            _currentContainer.InitCurrentSpawner();
        }
        if (_currentContainer.currentSpawner != null)
        {
            bool haveCap = HaveCapInColumn();
            if (!haveCap && !_currentContainer.triggeredToSpawn)
            {
                _currentContainer.currentSpawner.OnContainerTileDestroy(_currentContainer);
                _currentContainer.triggeredToSpawn = true;
            }
        }
    }

    /// <summary>
    /// Does the same as TriggerToSpawn, then walks the downward cells and asks for refills there
    /// too.
    /// </summary>
    protected void TriggerToSpawnAll()
    {
        if (_currentContainer.currentSpawner == null)
        {
            _currentContainer.InitCurrentSpawner();
        }
        if (_currentContainer.currentSpawner != null)
        {
            bool haveCap = HaveCapInColumn();
            if (!haveCap && !_currentContainer.triggeredToSpawn)
            {
                _currentContainer.currentSpawner.OnContainerTileDestroy(_currentContainer);
                _currentContainer.triggeredToSpawn = true;
                TileContainerBase[] downConts = _currentContainer.downwardContainers;
                if (downConts != null && downConts.Length > 0)
                {
                    foreach (TileContainerBase container in downConts)
                    {
                        // break, not continue: the first solid, caged, obstacle or spidered cell
                        // ends the walk, so no cell below it is asked to refill.
                        if (container.containerType == TileContainerTypeEnum.Solid || container.isCaged || container.isObstacle || container.isSpidered)
                            break;

                        // Cells of other types are skipped, but the walk goes on past them.
                        if (container.containerType == TileContainerTypeEnum.Normal)
                        {
                            // An unfilled cell is refilled only if no tile is registered to it and
                            // it has not already been triggered. The request goes to that cell's
                            // own currentSpawner.
                            if (container.containerState == TileContainerStateEnum.Unfilled)
                            {
                                if (container.registeredTile == null && !container.triggeredToSpawn)
                                {
                                    container.currentSpawner.OnContainerTileDestroy(container);
                                    container.triggeredToSpawn = true;
                                }

                            }
                            else
                            {
                                // A filled cell is refilled only when its tile is not a color
                                // star, quick sand or spider web and passes TestDestroyState, no
                                // tile is registered to the cell, and it has not been triggered.
                                Tile _currentTile = container.GetCurrentTileBesideSpawner();
                                if (_currentTile != null && _currentTile.currentTile != null)
                                {
                                    if (_currentTile.tileType != TileTypeEnum.ColorStar
                                        && _currentTile.tileType != TileTypeEnum.QuickSand
                                        && _currentTile.tileType != TileTypeEnum.SpiderWeb
                                        && _currentTile.tileType != TileTypeEnum.QuickSand
                                        && _currentTile.currentTile.TestDestroyState()
                                        && container.registeredTile == null
                                        && !container.triggeredToSpawn)
                                    {
                                        container.currentSpawner.OnContainerTileDestroy(container);
                                        container.triggeredToSpawn = true;
                                    }
                                }

                            }
                        }
                    }
                }


            }

        }

    }

    /// <summary>
    /// Retries the cell lookup once per frame until the forward ray finds a cell, then sets
    /// _gotContainer. While no cell is found it keeps rescheduling itself.
    /// </summary>
    protected void KeepGetCurrentContainer()
    {
        _currentContainer = null;
        _currentContainer = GetCurrentContainer();
        if (_currentContainer != null)
        {
            _gotContainer = true;
        }
        else
        {

            ScheduledTaskManager.main.WaitForFrame(1).Then(delegate
            {
                KeepGetCurrentContainer();

            });
        }
    }
    /// <summary>
    /// Predicate for waitGetContainerDele. It ignores the elapsed time and only reports whether
    /// KeepGetCurrentContainer has found a cell.
    /// </summary>
    protected bool WaitGetContainer(float elpased)
    {
        return _gotContainer;
    }
    // Virtual methods
    // Only for event based call
    public virtual void OnEnter()
    { }
    /// <summary>
    /// Called with user data by both GoToState paths and by PushState with data. The parameterless
    /// overload above is called only by PushState without data.
    /// </summary>
    public virtual void OnEnter(object data)
    { }

    // Check conditional statements
    public virtual void Reason()
    { }

    // Frame based call
    public virtual void OnUpdate()
    { }
    public virtual void OnFixedUpdate()
    { }
    /// <summary>
    /// Called by the machine's LateUpdate each frame, before Reason.
    /// </summary>
    public virtual void OnLateUpdate()
    { }


    /// <summary>
    /// These trigger and collision hooks take 3D Collider and Collision arguments and are called
    /// from the machine's matching Unity messages.
    /// </summary>
    public virtual void DoOnTriggerEnter(Collider other)
    { }
    public virtual void DoOnTriggerStay(Collider other)
    { }
    public virtual void DoOnTriggerExit(Collider other)
    { }

    public virtual void DoOnCollisionEnter(Collision other)
    { }
    public virtual void DoOnCollisionStay(Collision other)
    { }
    public virtual void DoOnCollisionExit(Collision other)
    { }


    /// <summary>
    /// Called when the machine leaves this state, before OnStateComplete in both GoToState paths.
    /// PopState calls it without OnStateComplete.
    /// </summary>
    public virtual void OnExit()
    { }

}
