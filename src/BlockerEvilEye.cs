/*
 * Runs a blocker that sits in one tile container, marks that cell as a filled obstacle, and
 * freezes the tiles around it on odd move counts. At setup it casts short rays in eight directions
 * from points just outside its cell. Each container hit that no other eye has booked yet goes into
 * _neighbourList. The game manager's move-finished event drives CheckMove. An odd count grays out
 * and blocks the listed neighbours' tiles; an even count fades them back and unblocks them once
 * the board stops dropping and sliding. Destroy detaches from the event, undoes a freeze, releases
 * the bookings and frees the cell, and DestroyRoutine returns the object to the pool after a
 * configured pause.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BlockerEvilEye : BlockerBase
{
    /// <summary>
    /// Holds the Task started by Destroy that waits out the pause before the cell is set Unfilled
    /// and the object is unspawned.
    /// </summary>
    private Task _destroyRoutine;
    /// <summary>
    /// Only the latest fade Task is kept here, because each renderer of each affected tile gets a
    /// Task of its own and each one overwrites this field.
    /// </summary>
    private Task _grayTileRoutine;
    /// <summary>
    /// Seconds to wait between Destroy and the final release of the cell, read from
    /// configData.destroyPause when Destroy runs.
    /// </summary>
    private float _destroyPause;

    private RayCaster _rayCaster;
    private TileContainerBase _currentContainer;
    /// <summary>
    /// Raycast mask built from the TileContainer layer, so the neighbour rays hit only tile
    /// containers.
    /// </summary>
    private int _cLayerMask;

    private TileContainerBase _neighborUp;
    private TileContainerBase _neighborLeft;
    private TileContainerBase _neighborRight;
    private TileContainerBase _neighborDown;
    private TileContainerBase _neighborLeftUp;
    private TileContainerBase _neighborRightUp;
    private TileContainerBase _neighborLeftDown;
    private TileContainerBase _neighborRightDown;
    /// <summary>
    /// Containers this eye has booked; only these are frozen, unfrozen and released by this class.
    /// A container already booked by another eye still fills its direction field but is left out of
    /// this list.
    /// </summary>
    private List<TileContainerBase> _neighbourList;

    /// <summary>
    /// Ray start points, one per direction, each placed just outside the eye's cell by
    /// InitRayPosition.
    /// </summary>
    private Vector3 _rightRayCastPoint;
    private Vector3 _leftRayCastPoint;
    private Vector3 _upRayCastPoint;
    private Vector3 _downRayCastPoint;
    private Vector3 _rightUpRayCastPoint;
    private Vector3 _rightDownRayCastPoint;
    private Vector3 _leftUpRayCastPoint;
    private Vector3 _leftDownRayCastPoint;

    /// <summary>
    /// Move count last acted on. It starts at 0, so a first event carrying 0 does nothing, and
    /// Destroy reads its parity to tell whether a freeze is still on.
    /// </summary>
    private int lastMoveCount;

    public BlockerEvilEye(Blocker blocker)
    {
        ownerBlocker = blocker;
        _stateMachine = blocker.stateMachine;
        // ownerBlocker and _stateMachine must be set before InitBlocker, which reads the owner's
        // container, transform and ray caster.
        InitBlocker();
    }

    private void InitBlocker()
    {
        // Registers the cell in the shared obstacle list without adding a duplicate entry.
        if(TileGameManager.Instance.obstacleContainers.Contains(ownerBlocker.currentContainer)==false)
        {
            TileGameManager.Instance.obstacleContainers.Add(ownerBlocker.currentContainer);
        }
        _transform = ownerBlocker.GetTransform();
        _rayCaster = ownerBlocker.rayCaster;
        _cLayerMask = LayerMaskUtil.GetRaycastLayer(LayerMaskEnum.TileContainer);
        // Subscribed here and removed only in Destroy, so every finished move reaches
        // OnMoveFinishedEvent while the eye lives.
        TileGameManager.Instance.OnMoveFinishedEvent += OnMoveFinishedEvent;

        //current container state
        _currentContainer = ownerBlocker.currentContainer;
        // The eye's own cell counts as filled and as an obstacle with no stock tile for as long as
        // the eye stays.
        ownerBlocker.currentContainer.isObstacle = true;
        ownerBlocker.currentContainer.haveStockTile = false;
        ownerBlocker.currentContainer.proletariatContainer = false;
        ownerBlocker.currentContainer.containerState = TileContainerStateEnum.Filled;

        // Order matters: InitRayPosition reads _transform and _currentContainer set above, and
        // CacheNeighbors reads the ray points that InitRayPosition produces.
        InitRayPosition();

        DressMe();
        InitDurability();
        CacheNeighbors();
    }


    private void CacheNeighbors()
    {
        _neighbourList = new List<TileContainerBase>();

        // Each ray is 0.3 long and starts 0.05 past the cell's edge, so only a container close to
        // that side can be hit.
        RaycastHit2D down = _rayCaster.CastRayDown(_downRayCastPoint, 0.3f, _cLayerMask);
        if (down.collider)
        {
            _neighborDown = down.transform.GetComponent<TileContainerBase>();
            // Booking is first come, first served; the flag is cleared when the eye is destroyed.
            if (!_neighborDown.isBookedByEye)
            {
                _neighborDown.isBookedByEye = true;
                _neighbourList.Add(_neighborDown);
            }
        }


        // The remaining directions repeat the same steps: store the hit container in its direction
        // field, then book it and list it only if it is still free.
        RaycastHit2D up = _rayCaster.CastRayUp(_upRayCastPoint, 0.3f, _cLayerMask);
        if (up.collider)
        {
            _neighborUp = up.transform.GetComponent<TileContainerBase>();
            if (!_neighborUp.isBookedByEye)
            {
                _neighborUp.isBookedByEye = true;
                _neighbourList.Add(_neighborUp);
            }
        }

        RaycastHit2D left = _rayCaster.CastRayLeft(_leftRayCastPoint, 0.3f, _cLayerMask);
        if (left.collider)
        {
            _neighborLeft = left.transform.GetComponent<TileContainerBase>();
            if (!_neighborLeft.isBookedByEye)
            {
                _neighborLeft.isBookedByEye = true;
                _neighbourList.Add(_neighborLeft);
            }
        }

        RaycastHit2D right = _rayCaster.CastRayRight(_rightRayCastPoint, 0.3f, _cLayerMask);
        if (right.collider)
        {
            _neighborRight = right.transform.GetComponent<TileContainerBase>();
            if (!_neighborRight.isBookedByEye)
            {
                _neighborRight.isBookedByEye = true;
                _neighbourList.Add(_neighborRight);
            }
        }

        RaycastHit2D leftDown = _rayCaster.CastRayLeftDown(_leftDownRayCastPoint, 0.3f, _cLayerMask);
        if (leftDown.collider)
        {
            _neighborLeftDown = leftDown.transform.GetComponent<TileContainerBase>();
            if (!_neighborLeftDown.isBookedByEye)
            {
                _neighborLeftDown.isBookedByEye = true;
                _neighbourList.Add(_neighborLeftDown);
            }
        }

        RaycastHit2D rightDown = _rayCaster.CastRayRightDown(_rightDownRayCastPoint, 0.3f, _cLayerMask);
        if (rightDown.collider)
        {
            _neighborRightDown = rightDown.transform.GetComponent<TileContainerBase>();
            if (!_neighborRightDown.isBookedByEye)
            {
                _neighborRightDown.isBookedByEye = true;
                _neighbourList.Add(_neighborRightDown);
            }
        }

        RaycastHit2D leftUp = _rayCaster.CastRayLeftUp(_leftUpRayCastPoint, 0.3f, _cLayerMask);
        if (leftUp.collider)
        {
            _neighborLeftUp = leftUp.transform.GetComponent<TileContainerBase>();
            if (!_neighborLeftUp.isBookedByEye)
            {
                _neighborLeftUp.isBookedByEye = true;
                _neighbourList.Add(_neighborLeftUp);
            }
        }

        RaycastHit2D rightUp = _rayCaster.CastRayRightUp(_rightUpRayCastPoint, 0.3f, _cLayerMask);
        if (rightUp.collider)
        {
            _neighborRightUp = rightUp.transform.GetComponent<TileContainerBase>();
            if (!_neighborRightUp.isBookedByEye)
            {
                _neighborRightUp.isBookedByEye = true;
                _neighbourList.Add(_neighborRightUp);
            }
        }
    }

    private void InitRayPosition()
    {
        // Each point is the eye's position moved by half the container size plus 0.05. Example: a
        // 1 x 1 container at (2, 3) gives a right point at (2.55, 3) and an up point at (2, 3.55).
        Vector3 rightOff = new Vector3(_currentContainer.GetContainerSize().x * 0.5f + 0.05f, 0, 0);
        _rightRayCastPoint = _transform.position + rightOff;
        Vector3 leftOff = new Vector3(-_currentContainer.GetContainerSize().x * 0.5f - 0.05f, 0, 0);
        _leftRayCastPoint = _transform.position + leftOff;
        Vector3 upOff = new Vector3(0, _currentContainer.GetContainerSize().y * 0.5f + 0.05f, 0);
        _upRayCastPoint = _transform.position + upOff;
        Vector3 downOff = new Vector3(0, -_currentContainer.GetContainerSize().y * 0.5f - 0.05f, 0);
        _downRayCastPoint = _transform.position + downOff;

        // Diagonal points combine a horizontal and a vertical offset built from the container
        // size.
        Vector3 lefttUpOff = new Vector3(-_currentContainer.GetContainerSize().x * 0.5f - 0.05f, _currentContainer.GetContainerSize().y * 0.5f + 0.05f, 0);
        _leftUpRayCastPoint = _transform.position + lefttUpOff;

        Vector3 rightUpOff = new Vector3(_currentContainer.GetContainerSize().x * 0.5f + 0.05f, _currentContainer.GetContainerSize().y * 0.5f + 0.05f, 0);
        _rightUpRayCastPoint = _transform.position + rightUpOff;

        Vector3 lefttDownOff = new Vector3(-_currentContainer.GetContainerSize().y * 0.5f - 0.05f, -_currentContainer.GetContainerSize().y * 0.5f - 0.05f, 0);
        _leftDownRayCastPoint = _transform.position + lefttDownOff;

        Vector3 rightDownOff = new Vector3(_currentContainer.GetContainerSize().y * 0.5f + 0.05f, -_currentContainer.GetContainerSize().y * 0.5f - 0.05f, 0);
        _rightDownRayCastPoint = _transform.position + rightDownOff;
    }

    private void DressMe()
    {
        ownerBlocker.blockerSprite.SetSprite(BlockerTypeEnum.EvilEye.ToString());
    }

    /// <summary>
    /// Left empty because nothing in this class reads durability; Destroy removes the eye in a
    /// single call.
    /// </summary>
    public override void InitDurability()
    {
    }

    /// <summary>
    /// A repeat of the same move count is ignored, so a count delivered twice acts only once.
    /// Example: events 3, 3 and 4 freeze on the first 3, skip the second 3, and unfreeze on 4.
    /// </summary>
    private void OnMoveFinishedEvent(int currentMoveCount)
    {
        Debug.Log("=============== evil eye event triggered@@");
        if(lastMoveCount!=currentMoveCount)
        {
            CheckMove(currentMoveCount);
            lastMoveCount = currentMoveCount;
        }
           
    }

    private void CheckMove(int move)
    {
        // Parity picks the phase. Odd counts freeze and even counts unfreeze, so the neighbours
        // switch state on each new move.
        int cMove = move % 2;
        if (cMove == 0)
        {
            //unfreezing cached neighbours
            UnfreezeNeighbour();
        }
        else
        {
            FreezeNeighbour();
            
        }
    }

    /// <summary>
    /// Only tiles of the six listed types are affected; empty containers and other tile types are
    /// skipped.
    /// </summary>
    private void FreezeNeighbour()
    {

        foreach (TileContainerBase container in _neighbourList)
        {
            Tile currentTile = container.GetCurrentTile();
            if(currentTile!=null)
            {
                if (currentTile.tileType == TileTypeEnum.Normal
                    || currentTile.tileType == TileTypeEnum.MatchFive
                    || currentTile.tileType == TileTypeEnum.MatchT
                    || currentTile.tileType == TileTypeEnum.SpecialHorizon
                    || currentTile.tileType == TileTypeEnum.SpecialVertical
                    || currentTile.tileType == TileTypeEnum.Super)
                {
                    // Every child renderer that has a material starts its own fade, and the
                    // container and tile are marked blocked when the first such renderer is found.
                    Renderer[] renderer = currentTile.GetComponentsInChildren<Renderer>();
                    foreach (Renderer currentRenderer in renderer)
                    {
                        //material reference
                        Material mat = currentRenderer.material;
                        // Unity's bool conversion skips a missing or destroyed material.
                        if (mat)
                        {
                            container.isObstacle = true;
                            currentTile.isBlocked = true;
                            _grayTileRoutine = new Task(GrayoutTileRoutine(mat, 0.5f));


                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Handles every listed neighbour whose tile has one of the six types, whether or not it was
    /// grayed before. Container and tile stay blocked here; GrayinTileRoutine clears both flags
    /// only after its fade.
    /// </summary>
    private void UnfreezeNeighbour()
    {
        foreach (TileContainerBase container in _neighbourList)
        {
            Tile currentTile = container.GetCurrentTile();
            if(currentTile!=null)
            {
                if (currentTile.tileType == TileTypeEnum.Normal
                    || currentTile.tileType == TileTypeEnum.MatchFive
                    || currentTile.tileType == TileTypeEnum.MatchT
                    || currentTile.tileType == TileTypeEnum.SpecialHorizon
                    || currentTile.tileType == TileTypeEnum.SpecialVertical
                    || currentTile.tileType == TileTypeEnum.Super)
                {

                    Renderer[] renderer = currentTile.GetComponentsInChildren<Renderer>();
                    foreach (Renderer currentRenderer in renderer)
                    {
                        //material reference
                        Material mat = currentRenderer.material;
                        if (mat)
                        {
                            // Set again here so the cell remains an obstacle until
                            // GrayinTileRoutine finishes, even if the tile was not frozen before.
                            container.isObstacle = true;
                            currentTile.isBlocked = true;
                            _grayTileRoutine = new Task(GrayinTileRoutine(currentTile, container, mat, 0.5f));

                        }
                    }
                }
            }

        }
    }

    /// <summary>
    /// Ramps the material float _Satuation from 0 to 1 over about factor seconds. With factor 0.5
    /// and 1/60 s frames, elapsedTime grows by about 0.033 per frame, so the ramp takes about 30
    /// frames. Mathf.Lerp clamps, so the last value written is exactly 1.
    /// </summary>
    private IEnumerator GrayoutTileRoutine(Material mat, float factor)
    {
        float elapsedTime = 0f;
        float percentage = 0;
        while (elapsedTime <= 1.0f)
        {
            elapsedTime += Time.deltaTime / factor;
            percentage = Mathf.Lerp(0, 1, elapsedTime);
            mat.SetFloat("_Satuation", percentage);
            yield return null;
        }

    }

    /// <summary>
    /// Runs the same ramp in reverse, from 1 down to 0, before the tile is released.
    /// </summary>
    private IEnumerator GrayinTileRoutine(Tile t, TileContainerBase c, Material mat, float factor)
    {
        float elapsedTime = 0f;
        float percentage = 0;
        while (elapsedTime <= 1.0f)
        {
            elapsedTime += Time.deltaTime / factor;
            percentage = Mathf.Lerp(1, 0, elapsedTime);
            mat.SetFloat("_Satuation", percentage);
            yield return null;
        }
        // The tile's isBlocked and the container's isObstacle are cleared only once the game
        // manager reports neither dropping nor sliding.
        while(TileGameManager.Instance.isDroping || TileGameManager.Instance.isSliding)
            yield return null;

        t.isBlocked = false;
        c.isObstacle = false;
    }

    public override void Hit()
    {
    }

    /// <summary>
    /// Frees the cell for the column counters at once, but leaves the container state Filled until
    /// the pause in DestroyRoutine has passed. The eye stops watching at once: neighbours frozen by
    /// the last (odd) move are unfrozen and all it booked are released.
    /// </summary>
    public override void Destroy()
    {
        // The pause is read here, so DestroyRoutine uses the config value in force at destroy
        // time.
        _destroyPause = TileGameManager.Instance.configData.destroyPause;
        // Detached before the neighbours are released, so no later move event can freeze them
        // again.
        TileGameManager.Instance.OnMoveFinishedEvent -= OnMoveFinishedEvent;
        if (lastMoveCount % 2 == 1)
        {
            UnfreezeNeighbour();
        }
        // Clearing the bookings lets an eye created later book these containers.
        foreach (TileContainerBase container in _neighbourList)
        {
            container.isBookedByEye = false;
        }



        // isObstacle is cleared at once. The ground container is refreshed before its two counter
        // calls, which act on groundContainer.
        ownerBlocker.currentContainer.isObstacle = false;
        ownerBlocker.currentContainer.SetJustDestroiedMarkOn(4);
        ownerBlocker.currentContainer.UpdateGroundContainer();
        ownerBlocker.currentContainer.groundContainer.IncreaseDestroiedColumTileCount();
        ownerBlocker.currentContainer.groundContainer.AddDestroiedColumTileCount(ownerBlocker.currentContainer.destroiedColumTileCount);
        // Removes the entry that InitBlocker added to the shared obstacle list.
        TileGameManager.Instance.obstacleContainers.Remove(ownerBlocker.currentContainer);
        // A disabled collider is ignored by 2D physics queries for the rest of the pause.
        ownerBlocker.GetComponent<Collider2D>().enabled = false;
        

        _destroyRoutine = new Task(DestroyRoutine());
    }

    private IEnumerator DestroyRoutine()
    {
        // After the pause, the cell becomes Unfilled, the static destroy total grows by one and
        // the blocker goes back to the pool.
        yield return new WaitForSeconds(_destroyPause);

        ownerBlocker.currentContainer.containerState = TileContainerStateEnum.Unfilled;
        TileGameManager.totalTileDestroyCount++;
        ObjectPoolManager.Unspawn(ownerBlocker.gameObject);
    }
}
