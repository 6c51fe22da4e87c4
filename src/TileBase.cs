using UnityEngine;

/// <summary>
/// Shared state holder for one board piece. Subclasses create the state instances in InitStates and
/// decide which of them apply to their kind.
/// </summary>
public abstract class TileBase {
		public Tile _tile;

		// all tiles have one or more states
		public TileStateMachine stateMachine;
		public TileStationaryState tileStationaryState;                 // state where a tile has no velocity and is waiting to get destroyed or to slide
		public SpiderStationaryState spiderStationaryState;             // state where a tile has no velocity and is waiting to get destroyed or to slide

		public TileDropState dropState;                                 // state where a tile is released from spawn point and falls down
		public TileSlideState slideState;                               // state where a tile is moving from one gameObject to another
		public TileMoveState moveState;                                 // state where a tile is swapping with another
		public SpiderMoveState spiderMoveState;                         // state where a tile is swapping with another
        
		public TileSwitchState switchState;                             // refresh a tile to look like another
		public SpiderSwitchState spiderSwitchState;                     // refresh a tile to look like another

		public TileDestroyState destroyState;							// destroy a tile due to clustering
		public TileKillState killState;                                 // destroy a tile due to special tile interaction
		public TileDelayDestroyState delayDestroyState;
		public TileVerticalSpecialDestroyState verticalSpecialDestroyState;
		public TileEmptyState tileEmptyState;

		public SpiderDestroyState spiderDestroyState;                   // kills spider state
		public TileSpawnerStationaryState spawnerStationaryState;       // holds onto the spawner state indefinitly
		public TileBlockerStationaryState tileBlockerStationaryState;   // holds the tile in place indefinitly
		public TileHorizontalSpecialDestroyState horizontalSpecialDestroyState;
		public TileTDestroyState tileTDestroyState;

		public TileFiveMoveState tileFiveMoveState;                     // state where a tile is swapping with another
		public TileFiveSwitchState tileFiveSwitchState;                 // refresh a five tile to look normal
		public TileFiveDestroyState tileFiveDestroyState;               // destroy a five tile normal

		public ColorStarDestroyState colorStarDestroyState;             // special state for color star to finish swelling

		public QuickSandDestroyState quickSandDestroyState;
		public QuickSandStationaryState quickSandStationaryState;       // state where a quick sand tile has been spawned

		public TileItemStationaryState tileItemStationaryState;         // state where an item tile has been spawned
		public TileItemMoveState tileItemMoveState;                     // state where an item tile switches
		public TileItemSwitchState tileItemSwitchState;                 // refresh an item tile to look normal
		public TileItemDestroyState tileItemDestroyState;               // destroy an item tile normal

		public GameObject _parObject;

		// elementtype of this tile if applicable
		[SerializeField]
		private TileElementEnum _tileElemntType;
		/// <summary>
		/// This has no serialized attribute, unlike the element field, so it is set only through
		/// itemTypeBase.
		/// </summary>
		private ItemTypeEnum _itemTypeBase;

		public TileElementEnum tileElemntType {
			get {
				return _tileElemntType;
			}
			set {
				// if you are a match 5 tile then you have no element
				if (_tile.tileType == TileTypeEnum.MatchFive) {
						_tileElemntType = TileElementEnum.None;
				} else {
						_tileElemntType = value;

						if (_tile.tileType != TileTypeEnum.SpiderWeb && _tile.tileType != TileTypeEnum.Item) {
								// update your sprite
								SetTileElementType (_tileElemntType);
						}
				}
			}
		}

		public ItemTypeEnum itemTypeBase {
				get {
						return _itemTypeBase;
				}
				set {
						_itemTypeBase = value;
						// update your sprite
						SetTileItemType (_itemTypeBase);
				}
		}

		/* functions */

		public virtual bool TestDropState() {
				bool predicate = false;

				// This compares state references, so it is true only while the machine holds this
				// tile's own dropState instance. If both are null it is also true.
				if (stateMachine.currentState == dropState) {
						predicate = true;
				}

				return predicate;
		}

		/// <summary>
		/// This reads the element from _tile rather than the field behind tileElemntType, and
		/// reapplies the sprite on every call.
		/// </summary>
		public virtual void Update () {
        // make sure that the tile looks like what its element type is
        SetTileElementType(_tile.tileElementType);
    }

		public virtual void Refresh () {

		}

		protected virtual void SetTileElementType(TileElementEnum elementType) {
			// Colour star, quick sand and spider web tiles keep their sprite, and None never sets
			// one. Otherwise the enum member name is used as the sprite name.
			if (_tile.tileType != TileTypeEnum.ColorStar && elementType != TileElementEnum.None && _tile.tileType != TileTypeEnum.QuickSand  && _tile.tileType != TileTypeEnum.SpiderWeb) {
					_tile.tileSprite.SetSprite (elementType.ToString ());
			}
	}


		/// <summary>
		/// Unlike the enum overload, this sets the named sprite with no tile type or None checks.
		/// </summary>
		protected virtual void SetTileElementType(string elementType) {

			_tile.tileSprite.SetSprite (elementType);

		}

		/// <summary>
		/// Every assignment to itemTypeBase runs this, whatever the tile type, using the enum
		/// member name as the sprite name.
		/// </summary>
		protected virtual void SetTileItemType(ItemTypeEnum itemType) {

				_tile.tileSprite.SetSprite (itemType.ToString ());

		}

		public virtual bool TestSlideState() {
				bool predicate = false;

				// This is true only while the current state is this tile's own slideState
				// instance.
				if (stateMachine.currentState == slideState) {
						predicate = true;
				}

				return predicate;
		}

		public abstract bool TestStationaryState ();
		public abstract bool TestDestroyState ();

		/// <summary>
		/// Each Go method moves the tile into the matching state. The data argument is passed
		/// through untyped, so its meaning is up to the subclass.
		/// </summary>
		public abstract void GoStationaryState (object data);
		public abstract void GoDropState (object data);
		public abstract void GoSlideState (object data);
		public abstract void GoMoveState (object data);
		public abstract void GoSwitchState (object data);
		public abstract void GoDestroyState (object data);
		public abstract void GoKillState (object data);
		public abstract void GoDelayDestroyState(object data);

		/* private functions */

				protected abstract void InitTile ();

				protected abstract void InitStates ();
}
