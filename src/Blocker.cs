/*
 * Finds the tile container under this blocker by raycast and re-raises that container's tile,
 * blocker and neighbour destruction events through its own events. Type-specific behaviour is held
 * in a BlockerBase object that InitBlocker picks by blocker type. Awake caches components, finds
 * the container and subscribes to it before Start builds that object, so the behaviour
 * constructors find currentContainer and blockerSprite already set. Behaviour objects hook the
 * relayed events and LateUpdateEvent, which lets them finish their teardown at the end of a frame.
 * The component also reacts to taps while an item mode is active, and sets sprites and depth for
 * editor setup.
 */
using UnityEngine;

public class Blocker : MonoBehaviour {
	/// <summary>
	/// Set by SetNewlyConvert and cleared by a task scheduled one frame later; BlockerCrackedStone
	/// ignores neighbour destruction while it is true.
	/// </summary>
	public bool newlyConverted;

	public bool speciallyDestroied;

	public bool isDestroiedByHammer;

	private BoxCollider2D _collider;
	public TileStateMachine stateMachine;

	[SerializeField]
	private BlockerTypeEnum _blockerType;

	private BlockerElementEnum _blockerElementType;

	private tk2dSprite _blockerSprite;

	private TileContainerBase _currentContainer;

	[SerializeField]
	private int _durability;

	/// <summary>
	/// The behaviour built by InitBlocker. Destruct checks it for null to choose between returning
	/// the object to the pool directly and calling the behaviour's Destroy.
	/// </summary>
	public BlockerBase _currentBlocker;

	/// <summary>
	/// The three destruction events re-raise the matching events of the container found in Awake,
	/// so behaviour objects subscribe here rather than to the container.
	/// </summary>
	public event tileDestroiedHandler OnTileDestriedEvent;
	public delegate void tileDestroiedHandler (TileBehaviour destroiedTile);

	public event BlockerDestroiedHandler OnBlockerDestriedEvent;
	public delegate void BlockerDestroiedHandler (Blocker destroiedBlocker);

	/// <summary>
	/// Declared with tileDestroiedHandler, so subscribers receive a TileBehaviour; the
	/// tileNeighbourDestroiedHandler delegate below is not used by this event.
	/// </summary>
	public event tileDestroiedHandler OnTileNeighbourDestroiedEvent;
	public delegate void tileNeighbourDestroiedHandler (Tile destrioedTile);

	/// <summary>
	/// Raised from LateUpdate each frame; behaviour objects use it to finish work that Destroy or
	/// DestroyMe only flagged.
	/// </summary>
	public event LateUpdateDelegate LateUpdateEvent;
	public delegate void LateUpdateDelegate();

	public RayCaster rayCaster;
	
	private Transform _transform;
	
	private int _cLayerMask;  // mask for tileContainer on RayCastToTileContainerLayer
    
    /// <summary>
    /// The sprite's untrimmed size multiplied by its scale, computed in Awake.
    /// </summary>
    private Vector2 _tileSize;
	
	/// <summary>
	/// Each ray-cast point lies half a container plus 0.05 beyond this blocker's centre on one
	/// side, so a ray starting there begins outside its own container.
	/// </summary>
	private Vector3 _rightOffset;
	
	private Vector3 _rightRayCastPoint;
	
	private Vector3 _leftOffset;
	
	private Vector3 _leftRayCastPoint;
	
	private Vector3 _upOffset;
	
	private Vector3 _upRayCastPoint;
	
	private Vector3 _downOffset;
	
	private Vector3 _downRayCastPoint;

	private GameObject _selfObject;

	public BlockerTypeEnum blockerType
	{
		get
		{
			return _blockerType;
		}
		set
		{
			// Only a real change of type rebuilds the behaviour; assigning the current type again
			// keeps the existing object.
			if ( _blockerType != value )
			{
				_blockerType = value;
				InitBlocker( _blockerType );
			}
		}
	}

	public BlockerElementEnum blockerElementType
	{
		get
		{
			return _blockerElementType;
		}
		set
		{
			_blockerElementType = value;
		}
	}

	public tk2dSprite blockerSprite
	{
		get
		{
			return _blockerSprite;
		}
	}

	public TileContainerBase currentContainer
	{
		get
		{
			return _currentContainer;
		}
	}

	public int durability
	{
		get
		{
			return _durability;
		}
		set
		{
			_durability = value;
		}
	}

	public Vector2 tileSize
	{
		get
		{
			return _tileSize;
		}
	}

	public GameObject selfObject{
		get{
			return _selfObject;
		}
	}

	/// <summary>
	/// Tap handling is tied to the enabled state and removed again in OnDisable.
	/// </summary>
	private void OnEnable()
	{
		SubscribeTapEvent();
	}

	/// <summary>
	/// Order matters: rayCaster must be found before GetCurrentContainer, which returns null
	/// without it, and the container is then used for the subscriptions and InitRayPosition.
	/// </summary>
	private void Awake()
	{
		_transform = transform;
		_selfObject = gameObject;
		_cLayerMask = LayerMaskUtil.GetRaycastLayer( LayerMaskEnum.TileContainer );
		rayCaster = GetComponentInChildren<RayCaster>();
		_collider = _transform.GetComponent<BoxCollider2D>();
		_currentContainer = GetCurrentContainer();
		_currentContainer.OnTileDestriedEvent += OnTileDestroied;
		_currentContainer.OnBlockerDestriedEvent += OnBlockerDestroied;
		_currentContainer.OnTileNeighbourDestroiedEvent += OnTileNeighbourDestroied;
		_blockerSprite = GetComponentInChildren<tk2dSprite>();
		// Example: untrimmed bounds of 1.0 by 1.0 at a scale of 0.8 give a tileSize of (0.8, 0.8).
		_tileSize = new Vector2(_blockerSprite.GetCurrentSpriteDef().GetUntrimmedBounds().size.x * _blockerSprite.scale.x, _blockerSprite.GetCurrentSpriteDef().GetUntrimmedBounds().size.y * _blockerSprite.scale.y);
		InitRayPosition();
	}

	/// <summary>
	/// Runs after Awake, so the behaviour built here sees the container, sprite and ray-cast points
	/// in place.
	/// </summary>
	private void Start()
	{
		InitBlocker( _blockerType );
	}

	private void SubscribeTapEvent(){
		EasyTouch.On_SimpleTap += OnUseItem;
	}

	private void LateUpdate()
	{
		if (LateUpdateEvent != null) {
			LateUpdateEvent();	
		}
	}

	private void UnsubscribeTapEvent(){
		EasyTouch.On_SimpleTap -= OnUseItem;
	}
							   
	/// <summary>
	/// Every blocker receives every simple tap; each casts a ray at the touch point and acts only
	/// if the hit container is its own, so only the blocker under the finger uses the item.
	/// </summary>
	private void OnUseItem(Gesture gesture)
	{
		Vector2 touchPos = Camera.main.ScreenToWorldPoint(new Vector3(gesture.position.x, gesture.position.y, 0));
		// use raycast to get container, not all raycast works.
		TileContainerBase tmpContainer = null;
		
		// A container is looked up only in hammer mode; otherwise, or when the ray hits nothing,
		// tmpContainer stays null and the tap is ignored.
		if (TileGameManager.Instance.gameStateEnum == GameStateEnum.UseHammerItem){
			
			int cLayerMask = LayerMaskUtil.GetRaycastLayer(LayerMaskEnum.TileContainer);
			
			RaycastHit2D hit = Physics2D.Raycast(touchPos, _transform.forward, Mathf.Infinity, cLayerMask);
			if (hit.collider != null)
			{
				tmpContainer = hit.transform.GetComponent<TileContainerBase>();
			}
		}
		
		if (tmpContainer == null){
			return;
		}
		
		// The tap is also ignored while the game manager reports moveLock or inMoveState.
		if (tmpContainer == GetCurrentContainer() && !TileGameManager.Instance.moveLock 
			&& !TileGameManager.Instance.inMoveState ){
			ItemStateDate stateDate = new ItemStateDate();
			stateDate.tileContainerBase = GetCurrentContainer();
			stateDate.gesture = gesture;
			// it's tile, don't care other blocker if is activate.
			stateDate.useInGame = true;
			if (TileGameManager.Instance.gameStateEnum == GameStateEnum.UseHammerItem)
			{		
					// use item
				Tile tmpTile = stateDate.tileContainerBase.GetCurrentTile();
				// The hammer is used only on a container that holds no tile, so it is aimed at the
				// blocker itself.
				if(tmpTile == null)
				{
					GameManager.Instance().ItemSystem.UseItem (ItemType.Hammer, stateDate);
				}
			}else if (TileGameManager.Instance.gameStateEnum == GameStateEnum.UseHorizontalMagicStickItem)
			{
				Tile tmpTile = stateDate.tileContainerBase.GetCurrentTile();
				// Each magic stick needs a Normal tile in the container.
				if(tmpTile != null && tmpTile.tileType == TileTypeEnum.Normal){
					GameManager.Instance().ItemSystem.UseItem (ItemType.HorizontalMagicStick, stateDate);
				}
			}else if(TileGameManager.Instance.gameStateEnum == GameStateEnum.UseVerticalMagicStickItem)
			{
				Tile tmpTile = stateDate.tileContainerBase.GetCurrentTile();
				if(tmpTile != null && tmpTile.tileType == TileTypeEnum.Normal){
					GameManager.Instance().ItemSystem.UseItem(ItemType.VerticalMagicStick, stateDate);
				}
			}else if(TileGameManager.Instance.gameStateEnum == GameStateEnum.UseCrossMagicStickItem){
				Tile tmpTile = stateDate.tileContainerBase.GetCurrentTile();
				if(tmpTile != null && tmpTile.tileType == TileTypeEnum.Normal){
					GameManager.Instance().ItemSystem.UseItem(ItemType.CrossMagicStick, stateDate);
				}
			}
		}
	}

	public Vector2 GetTileSize(){
		return _tileSize;
	}

	/// <summary>
	/// Example: a container 1.0 wide gives a right offset of (0.55, 0, 0); the points use the
	/// position at Awake and are not recomputed here.
	/// </summary>
	private void InitRayPosition()
	{
		_rightOffset = new Vector3(_currentContainer.GetContainerSize().x*0.5f + 0.05f, 0, 0);
		_rightRayCastPoint = _transform.position + _rightOffset;
		
		_leftOffset = new Vector3(-_currentContainer.GetContainerSize().x*0.5f - 0.05f, 0, 0);
		_leftRayCastPoint = _transform.position + _leftOffset;
		
		_upOffset = new Vector3(0, _currentContainer.GetContainerSize().y*0.5f + 0.05f, 0);
		_upRayCastPoint = _transform.position + _upOffset;
		
		_downOffset = new Vector3(0, -_currentContainer.GetContainerSize().y*0.5f - 0.05f, 0);
		_downRayCastPoint = _transform.position + _downOffset;
	}

	/// <summary>
	/// ColorStar, and any type not listed, leaves _currentBlocker as it was, which may be null;
	/// Destruct then just removes the blocker.
	/// </summary>
	private void InitBlocker( BlockerTypeEnum blockerType )
	{
		switch (blockerType) {
		case BlockerTypeEnum.Ice:
			_currentBlocker = new BlockerIce(this);
			break;
		case BlockerTypeEnum.HeavyIce:
			_currentBlocker = new BlockerHeavyIce(this);
			break;
		case BlockerTypeEnum.CrackedStone:
			_currentBlocker = new BlockerCrackedStone(this);
			break;
		case BlockerTypeEnum.Stone:
			_currentBlocker = new BlockerStone(this);
			break;
		case BlockerTypeEnum.Cage:
			_currentBlocker = new BlockerCage(this);
			break;
		case BlockerTypeEnum.ColorStar:
			break;
		case BlockerTypeEnum.SpecialStone:
			_currentBlocker = new BlockerSpecialStone(this);
			break;
		case BlockerTypeEnum.EvilEye:
			_currentBlocker = new BlockerEvilEye(this);
			break;
		default:
			break;
		}
	}
	
	public void SetNewlyConvert(){
		SetNewlyConvertRoutine();
	}

	/// <summary>
	/// newlyConverted is set at once; WaitForFrame(1) schedules the reset.
	/// </summary>
	private void SetNewlyConvertRoutine(){
		newlyConverted = true;
		ScheduledTaskManager.main.WaitForFrame( 1 ).Then( delegate(){
			newlyConverted = false;
		} );
	}
	
	private void OnTileDestroied( TileBehaviour destroiedTile ){
		if (OnTileDestriedEvent != null) {
			OnTileDestriedEvent( destroiedTile );
		}
	}

	private void OnBlockerDestroied( Blocker destroiedBlocker ){
		if (OnBlockerDestriedEvent != null) {
			OnBlockerDestriedEvent( destroiedBlocker );
		}
	}

	private void OnTileNeighbourDestroied( TileBehaviour destroiedTile ){
		if ( OnTileNeighbourDestroiedEvent != null ){
			OnTileNeighbourDestroiedEvent( destroiedTile );
		}
	}

	/// <summary>
	/// Casts forward from rayCaster against the TileContainer layer; returns null when nothing is
	/// hit or rayCaster is missing, and Awake and Destruct use the result without a null check.
	/// </summary>
	public TileContainerBase GetCurrentContainer()
	{
		TileContainerBase tmpContainer = null;
		// use raycast to get container, not all raycast works.
		if (rayCaster != null) {
			RaycastHit2D hit = rayCaster.CastRayForward( _cLayerMask );
			if (hit.collider != null) {
				tmpContainer = hit.collider.GetComponent<TileContainerBase>();
			}
		} else {
			Debug.LogError("ray caster not inited.");	
		}

		return tmpContainer;
	}
    
    
    #region Setup
		// only used while setup blocker, do not use this after game started.
	public void SetEditorBlockerType(BlockerTypeEnum blockerType)
	{
		// Writes the field directly rather than through blockerType, so no behaviour object is
		// built; the sprite is chosen by the enum's name.
		Debug.Log("set blocker to "+blockerType.ToString());
		_blockerType = blockerType;
		
		tk2dSprite blockerSprite = GetComponentInChildren<tk2dSprite>();
		blockerSprite.SetSprite(blockerType.ToString());		
		SetEditorSpriteZ( blockerSprite );
    }

	public void SetEditorBlockerType(BlockerTypeEnum blockerType, BlockerElementEnum elementType)
	{
		Debug.Log("set blocker to "+blockerType.ToString());
		_blockerType = blockerType;
		_blockerElementType = elementType;
		
		tk2dSprite blockerSprite = GetComponentInChildren<tk2dSprite>();
		// This overload names the sprite after the element type, while the depth still follows the
		// blocker type.
		blockerSprite.SetSprite(_blockerElementType.ToString());
		SetEditorSpriteZ( blockerSprite );
	}
    
    /// <summary>
    /// Reads TileConfigData from the object tagged GameManager and moves the sprite to the layer
    /// depth for the blocker type; types not listed get z = 0. EvilEye uses the chameleon layer and
    /// SpecialStone the rock layer.
    /// </summary>
    public void SetEditorSpriteZ( tk2dSprite sprite ){
        Transform gameManager = GameObjectUtil.FindTransformWithTag( GameTagEnum.GameManager );
        TileConfigData configData = gameManager.GetComponent<TileConfigData>();
        float z = 0;
        switch ( _blockerType ) {
        case BlockerTypeEnum.Ice:
            z = configData.blockerIceLayer;
            break;
        case BlockerTypeEnum.HeavyIce:
            z = configData.blockerHeavyIceLayer;
            break;
        case BlockerTypeEnum.CrackedStone:
            z = configData.blockerCrackedStoneLayer;
            break;
        case BlockerTypeEnum.Stone:
            z = configData.blockerStoneLayer;
            break;
        case BlockerTypeEnum.Cage:
            z = configData.blockerCageLayer;
            break;
        case BlockerTypeEnum.EvilEye:
            z = configData.blockerChameleonLayer;
            break;
        case BlockerTypeEnum.SpiderWeb:
            z = configData.blockerSpiderWebLayer;
            break;
        case BlockerTypeEnum.QuickSand:
            z = configData.blockerQuickSandLayer;
            break;
        case BlockerTypeEnum.ColorStar:
            z = configData.blockerColorStarLayer;
            break;
        case BlockerTypeEnum.SpecialStone:
            z = configData.blockerRockLayer;
            break;
        default:
            break;
        }
        sprite.transform.position = Vector3Helper.ModifyZ( sprite.transform.position, z );
    }
	
	public void SpawnBlocker(BlockerTypeEnum blockerType)
	{		
	}
	
	#endregion
	
    /// <summary>
    /// Casts up to 30 units upward from the point just above this container, so its own container
    /// is not hit; every Normal, Ceiling or Spawner container hit that is not an obstacle
    /// recomputes its ground container, and obstacles are skipped without ending the loop.
    /// </summary>
    public void UpdateContainersGroundUpwards()
	{            
        // from current container up;
        RaycastHit2D[] hitsUp = rayCaster.CastRayUpAll(_upRayCastPoint, 30f, _cLayerMask);
		if (hitsUp != null && hitsUp.Length > 0)
		{
			foreach (RaycastHit2D hit in hitsUp) 
			{
				TileContainerBase containerUp = hit.collider.GetComponent<TileContainerBase>();
				if (containerUp)
				{
					if(containerUp.containerType == TileContainerTypeEnum.Normal
  						|| containerUp.containerType == TileContainerTypeEnum.Ceiling
  						|| containerUp.containerType == TileContainerTypeEnum.Spawner)
					{
  						// update ground
  						if(!containerUp.isObstacle)
  						{
  							containerUp.UpdateGroundContainer();
  						}else{
  							Debug.Log("updating ground container, meet obstacle.");
  						}
					}
				}else{
					Debug.LogError ("couldn't find container when update upward container's ground.");		
				}
			}
		}
	}

	// get the current transform of the blocker.
	public Transform GetTransform(){
		return _transform;
	}
	
	/// <summary>
	/// true turns the collider off and false turns it back on.
	/// </summary>
	public void Mute( bool toggle ){
		if (toggle) {
			_collider.enabled = false;
		} else {
			_collider.enabled = true;	
		}
	}
	
	/// <summary>
	/// Stone types run their behaviour's Destroy and then notify the container; otherwise a caged
	/// container is only notified, a blocker with no behaviour goes back to the pool, and the rest
	/// defer to the behaviour. A container must be under the blocker, since it is read in every
	/// branch except the last two.
	/// </summary>
	public void Destruct(){		
		TileContainerBase tmpContainer = GetCurrentContainer();
			
		if(_blockerType == BlockerTypeEnum.SpecialStone 
		|| _blockerType == BlockerTypeEnum.CrackedStone
		|| _blockerType == BlockerTypeEnum.Stone)
		{			
			_currentBlocker.Destroy();
			tmpContainer.OnBlockerDestroied( this );
		}else 
		if (tmpContainer.isCaged) {
			tmpContainer.OnBlockerDestroied( this );
		}else if (_currentBlocker == null) {
			ObjectPoolManager.Unspawn( gameObject );
		}else{
			
			_currentBlocker.Destroy();
		}
	}

	/// <summary>
	/// Unsubscribes from the container cached in Awake and from taps; removing a handler that is
	/// not attached has no effect, so this and OnDestroy can both run.
	/// </summary>
	private void OnDisable()
	{
		_currentContainer.OnTileDestriedEvent -= OnTileDestroied;
		_currentContainer.OnBlockerDestriedEvent -= OnBlockerDestroied;
		_currentContainer.OnTileNeighbourDestroiedEvent -= OnTileNeighbourDestroied;
		UnsubscribeTapEvent();
	}

	private void OnDestroy() {
		_currentContainer.OnTileDestriedEvent -= OnTileDestroied;
		_currentContainer.OnBlockerDestriedEvent -= OnBlockerDestroied;
		_currentContainer.OnTileNeighbourDestroiedEvent -= OnTileNeighbourDestroied;
		UnsubscribeTapEvent();
	}
}
