/*
 * Keeps a spawner tile in place and refills the column below it. When its own tile or a watched
 * tile beneath it is destroyed, it picks the first free container among its own and the ones
 * above, then places an item or a normal tile there from the object pool. InitState must run
 * before any event fires, since it builds the container list, the element range and the
 * subscriptions that OnExit removes. Item drops are gated by ConditionConfig counters and
 * TileGameManager flags; otherwise the element is drawn uniformly or from a cumulative probability
 * table.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class TileSpawnerStationaryState : TileBaseState
{		
		private TileStateData _data;
		
		private TileContainerBase _containerBelow;
		private TileContainerBase _ground;
	
		private Task _delaySpawnRoutine;
		
		private Vector3 _centerDownRayCastPoint;
		private Vector3 _centerDownOffset;
		private float  _spawnPause;
		/// <summary>
		/// Exclusive upper bound for the uniform element draw, set by InitSpawner to a value from 4
		/// to 7.
		/// </summary>
		private int  _tileElementTypeCount;
		
		/// <summary>
		/// Candidate spawn containers, searched in order with the spawner's own container first.
		/// </summary>
		private List<TileContainerBase> _containersUpwards;
		
		private float _first;
		private float _last;
		private Task _spawnItemRoutine;
		private Task _spawnRoutine;
		private Task _spawnRandomItem;
		/// <summary>
		/// Tiles below whose destroy events this state handles, kept so OnExit can unsubscribe from
		/// each one.
		/// </summary>
		private List<Tile> _watchedTiles = new List<Tile>();

		public TileSpawnerStationaryState()
		{}

		public override void InitState()
		{
				base.InitState();	
			
				stateName = StateEnum.TileSpawnerStationaryState;
			
				// Starts Unfilled so the first destroy can spawn into the spawner's own container.
				_currentContainer.containerState = TileContainerStateEnum.Unfilled;
			
				_first = ConditionConfig.Instance.firstProbablityKey;
				_last = ConditionConfig.Instance.lastProbablityKey;
				InitRayPosition();
				InitSpawner();
				InitContainersUpwards();
				tile.OnContainerTileDestroyEvent += OnSpawnTileDestroy;
				TileGameManager.Instance.OnDropCheckEvent += OnDropCheck;
		}

		public override void OnEnter(object data)
		{
			_spawnPause = TileGameManager.Instance.configData.spawnPause;
		}

		private void OnGroundStillChanged(TileContainerBase ground)
		{
				foreach(TileContainerBase containerUpwards in _containersUpwards)
				{
					
				}
		}
		
		private void InitContainersUpwards()
		{
				_containersUpwards = new List<TileContainerBase>();
				// Own container first, then each upward container once, with duplicates skipped.
				_containersUpwards.Add(_currentContainer);
				
				
			foreach(TileContainerBase upContainer in _currentContainer.upwardContainers)
				{
						if(!_containersUpwards.Contains(upContainer))
						   _containersUpwards.Add(upContainer);
				}
		}
		
		
	
		
		/// <summary>
		/// Marks the chosen container Filled before spawning, so a second destroy in the same frame
		/// picks a different container. If none is free, nothing spawns.
		/// </summary>
		private void SpawnTileRoutine()
		{
				Vector3 position = Vector3.zero;
				bool found = false;
			
			
         	foreach(TileContainerBase upContainer in _containersUpwards)
				{
						// A container qualifies only when it is Unfilled and has no tile beside
						// the spawner.
						if(upContainer.containerState == TileContainerStateEnum.Unfilled)											
							if(upContainer.GetCurrentTileBesideSpawner() == null)
							{
								position = upContainer.GetPosition();
								upContainer.containerState = TileContainerStateEnum.Filled;
								found = true;
								break;
							}
				}
			
				
				if(!found)
					return;
				TileStateData data = new TileStateData();
				data.targetPosition = position;

			//check if need to spawn item 
				if( ConditionConfig.Instance.ItemIndex <  ConditionConfig.Instance.DropItemCount)
			{
			
					// Below itemCountBase, a drop waits for TileGameManager's canDropItem.
					// readyToDropItem marks the drop as pending, and both flags are cleared once
					// the drop is taken.
					if(TileGameManager.Instance.currentItemInScreen < ConditionConfig.Instance.itemCountBase)
					{
							   TileGameManager.Instance.readyToDropItem = true;
								if(TileGameManager.Instance.canDropItem)
					{
								ConditionConfig.Instance.ItemSpawn();
						
								TileGameManager.Instance.canDropItem = false;
								TileGameManager.Instance.readyToDropItem = false;
						
								data.itemType = ConditionConfig.Instance.CurrentDropItem[0];
								if( data.itemType != ItemTypeEnum.None )
								{
									SpawnItemByTypeEnum(data);
									TileGameManager.Instance.currentItemInScreen+=1;
									TileGameManager.Instance.stepsCount = 0;
									// Returns only when an item was drawn; a None draw falls
									// through to a normal tile.
									return;
								}
					}	
					}else if(TileGameManager.Instance.currentItemInScreen < ConditionConfig.Instance.itemCountMax )
					{
						//2. try to drop by step number
						if(TileGameManager.Instance.stepsCount >= ConditionConfig.Instance.itemDropBySteps )
						{
							// Between itemCountBase and itemCountMax items on screen, a drop needs
							// stepsCount to reach itemDropBySteps instead of the flag. A
							// successful drop resets stepsCount.
							ConditionConfig.Instance.ItemSpawn();
							
							data.itemType = ConditionConfig.Instance.CurrentDropItem[0];
							if( data.itemType != ItemTypeEnum.None )
							{
								SpawnItemByTypeEnum(data);
								TileGameManager.Instance.currentItemInScreen+=1;
								TileGameManager.Instance.stepsCount = 0;
								return;
							}
						}
					}
			}
				
				

				// Reached when no item was allowed or the draw gave None.
				SpawnRandomTile(data);
		}
		
		/// <summary>
		/// Pulls an item object from the pool at the chosen position and sets it up as the item
		/// type in data.
		/// </summary>
		public void SpawnItemByTypeEnum(TileStateData data)
		{
			Vector3 position = data.targetPosition;
			
			
			Transform  itemPrefab = AssetLibrary.Instance.GetItemPrefab();
			GameObject obj  = ObjectPoolManager.Spawn(itemPrefab,position,Quaternion.identity);
			
			SpawnItem(obj,data);
		}
		
		
		
		
		private void SpawnItem(GameObject obj , TileStateData data)
		{
				// Pooled objects can arrive already initialized, so InitTile runs only when needed
				// and every per-life flag is reset before reuse.
				Tile spawnBehaviour = obj.GetComponent<Tile>();
			if(!spawnBehaviour.initialized)
				spawnBehaviour.InitTile();
			
			
				spawnBehaviour.newlySpawned = true;
			    spawnBehaviour.newlyConverted = false;
				spawnBehaviour.doubleSpecialType = DoubleSpecialEnum.None;
				spawnBehaviour.matchResult.matchType = TileMatchType.NoMatch;
				spawnBehaviour.speciallyDestroied = false;
				spawnBehaviour.manuallyMerged = false;
				spawnBehaviour.convertedByItem = false;
				spawnBehaviour.isDestroiedByHammer = false;
				spawnBehaviour.isBookedForConvert = false;
				spawnBehaviour.isBookedForSlide = false;
				spawnBehaviour.isBlocked = false;
				spawnBehaviour.extraScore = 0;
		
				spawnBehaviour.Mute(false);
				spawnBehaviour.name = "Item_" + UnityEngine.Random.Range(0,1000).ToString();
				
				spawnBehaviour.GetTransform().parent = TileGameManager.Instance.tileGroupTransform;
			TileGameManager.Instance.activeTiles.Add(spawnBehaviour);
			
			
			// SetInitSpawn runs after the tile is parented and registered, and before it enters
			// the stationary state, which claims its container.
			spawnBehaviour.SetInitSpawn(TileTypeEnum.Item,TileElementEnum.None,data.itemType);
			
			
			spawnBehaviour.GoStationaryState();
		}
		
		
		
		public void SpawnRandomTile(TileStateData data)
		{
				Vector3 position = data.targetPosition;
				

				Transform  tilePrefab = AssetLibrary.Instance.GetTilePrefab();
				GameObject	obj  = ObjectPoolManager.Spawn(tilePrefab,position,Quaternion.identity);
				
				SpawnRoutine(obj,data);
			
		}

		private void SpawnRoutine(GameObject obj ,TileStateData data)
		{
					TileElementEnum randomType = TileElementEnum.None;
		
					if(ConditionConfig.Instance.spawnProbablityMethod == TileSpawnMethodEnum.Auto)
					{
								// The integer Random.Range excludes its upper bound, so with
								// _tileElementTypeCount 7 the element values are 1 to 6 and zero
								// is never drawn.
								int seed = UnityEngine.Random.Range(1, _tileElementTypeCount);
								randomType = (TileElementEnum)seed;		
					}else
					{
								// Walks the table adding up probabilities until the running sum
								// passes choice, e.g. values 0.5, 0.3 and 0.2 with choice 0.65
								// pick the second key. If the values never pass choice, randomType
								// stays None.
								float choice = UnityEngine.Random.Range(0f, 1f);
								float sum = 0;
								foreach(KeyValuePair<TileElementEnum,float> keyPair in ConditionConfig.Instance.sortedElementProbablityDic){
													sum = sum + keyPair.Value;
													if(choice < sum) {
					                         		randomType = keyPair.Key;
					                         		break;
					                         	}
								}
				
					}
				
					Tile spawnBehaviour = obj.GetComponent<Tile>();
					if(!spawnBehaviour.initialized)
						spawnBehaviour.InitTile();
					
					spawnBehaviour.newlySpawned = true;
					spawnBehaviour.doubleSpecialType = DoubleSpecialEnum.None;
					spawnBehaviour.matchResult.matchType = TileMatchType.NoMatch;
					spawnBehaviour.speciallyDestroied = false;
					spawnBehaviour.manuallyMerged = false;
					spawnBehaviour.convertedByItem = false;
					spawnBehaviour.isDestroiedByHammer = false;
				spawnBehaviour.newlyConverted = false;
				spawnBehaviour.isBookedForConvert = false;
				spawnBehaviour.isBookedForSlide = false;
				spawnBehaviour.isBlocked = false;
				spawnBehaviour.extraScore = 0;
				
					spawnBehaviour.Mute(false);
					spawnBehaviour.name = UnityEngine.Random.Range(0,1000).ToString();
				
					spawnBehaviour.GetTransform().parent = TileGameManager.Instance.tileGroupTransform;
					// Registers the tile only when it is not already in the active list.
					if(!TileGameManager.Instance.activeTiles.Contains(spawnBehaviour))
					TileGameManager.Instance.activeTiles.Add(spawnBehaviour);
					
					spawnBehaviour.SetInitSpawn(TileTypeEnum.Normal,randomType,ItemTypeEnum.None);
					
					
					spawnBehaviour.GoStationaryState();
		}

		public void SpawnRandomItem(TileStateData data)
		{
				Vector3 position = data.targetPosition;

				Transform  itemPrefab = AssetLibrary.Instance.GetItemPrefab();
				GameObject obj  = ObjectPoolManager.Spawn(itemPrefab,position,Quaternion.identity);
				
				SpawnItemRoutine(obj,data);
		}
		
		/// <summary>
		/// Draws an item type value from 3 to 10, since the upper bound k + 1 is excluded. Unlike
		/// SpawnItem, it does not call InitTile or move the tile to the stationary state.
		/// </summary>
		private void SpawnItemRoutine(GameObject obj , TileStateData data)
		{
				int k = 10;
				int seed = UnityEngine.Random.Range(3, k+1);
				ItemTypeEnum randomType = (ItemTypeEnum)seed;

				Tile spawnBehaviour = obj.GetComponent<Tile>();
				spawnBehaviour.newlySpawned = true;
				spawnBehaviour.newlyConverted = false;
				spawnBehaviour.isBlocked = false;
			
				spawnBehaviour.doubleSpecialType = DoubleSpecialEnum.None;
				
				spawnBehaviour.Mute(false);
				spawnBehaviour.name = "Item_" + UnityEngine.Random.Range(0,1000).ToString();
				
				spawnBehaviour.GetTransform().parent = TileGameManager.Instance.tileGroupTransform;
				TileGameManager.Instance.activeTiles.Add(spawnBehaviour);
			
			
				spawnBehaviour.SetInitSpawn(TileTypeEnum.Item,TileElementEnum.None,randomType);
		}

		
		

		
		
		
		/// <summary>
		/// Subscribes to the ground container's still event on the first destroy only, then spawns
		/// one tile per destroy.
		/// </summary>
		private void OnSpawnTileDestroy(TileContainerBase c)
		{
			if(_ground == null)
				{
					_ground = GetCurrentContainer().groundContainer;
					_ground.OnGroundStillEvent += OnGroundStillChanged;
				}
			SpawnTileRoutine();
		}
		
		/// <summary>
		/// Refreshes the ground container and casts down up to distance 20 from just below the
		/// spawner. It walks the hits in order and stops at the first Normal container that is an
		/// obstacle, caged, filled or spidered, or at any Solid or Ground container.
		/// </summary>
		private int GetVacanyContainersDownward()
		{
			
				int count = 0;
				
				_currentContainer.UpdateGroundContainer();
				RaycastHit2D[] hits = _rayCaster.CastRayDownAll(_centerDownRayCastPoint,20,_cLayerMask);
				if(hits!=null && hits.Length > 0)
				
					for(int i = 0; i < hits.Length; i++)
					{
						RaycastHit2D hit = hits[i];
						TileContainerBase downContainer = hit.collider.GetComponent<TileContainerBase>();
						if(downContainer.containerType == TileContainerTypeEnum.Normal)
							
							
							{							
								if(downContainer.isObstacle ||  downContainer.isCaged || downContainer.containerState == TileContainerStateEnum.Filled || downContainer.isSpidered )	
									break;
							}
						else if(downContainer.containerType == TileContainerTypeEnum.Solid ||  downContainer.containerType == TileContainerTypeEnum.Ground)
								break;
						
                     
					}
				
			
				return count;
				
		}

		

		private void InitSpawner()
		{
				// Clamps tileElementCount + 1 to the range 4 to 7, and anything below 4 jumps to
				// the maximum. E.g. 2 gives 3, which becomes 7; 4 gives 5; 8 gives 9, which
				// becomes 7.
				int maxCount = 7;
				int currentCount = 0;
				
				currentCount = tile.conditionConfig.tileElementCount + 1;
				if(currentCount < 4)
					currentCount = maxCount;
				else
					currentCount = currentCount > maxCount ? maxCount : currentCount;
					
				_tileElementTypeCount = currentCount;
				
				// Builds the neighbour arrays when they are still empty.
				if(_currentContainer.downwardContainers.Length <= 0)
					_currentContainer.InitContainersAllDirection();
				foreach (TileContainerBase hitTileContainer in _currentContainer.downwardContainers)	
				{
					if(hitTileContainer.containerType == TileContainerTypeEnum.Normal)
					{
							Tile hitTile = hitTileContainer.GetCurrentTile();
							// Watches only tiles in Normal containers that are not quicksand or
							// spider web.
							if(hitTile && 
								hitTile.tileType != TileTypeEnum.QuickSand
							   && hitTile.tileType != TileTypeEnum.SpiderWeb)
							{
							    hitTile.OnContainerTileDestroyEvent += OnSpawnTileDestroy;
							    _watchedTiles.Add(hitTile);
							}
					}
				}
		}
		
		private void OnDropCheck()
		{
				
		}

		private void InitRayPosition()
		{
				float newSizeY = tile.GetTileSize().y;
				// Starts the ray half a tile plus 0.2 below the centre, so it begins past the
				// spawner's own tile, e.g. tile height 1 gives an offset of -0.7.
				_centerDownOffset = new Vector3(0, -(newSizeY*0.5F + 0.2f ), 0);
				_centerDownRayCastPoint = _transform.position + _centerDownOffset;
		}
	
	/// <summary>
	/// Removes every handler added by InitState, InitSpawner and OnSpawnTileDestroy, then clears
	/// the watch list.
	/// </summary>
	public override void OnExit()
	{
		TileGameManager.Instance.OnDropCheckEvent -= OnDropCheck;
		tile.OnContainerTileDestroyEvent -= OnSpawnTileDestroy;
		foreach(Tile watchedTile in _watchedTiles)
			watchedTile.OnContainerTileDestroyEvent -= OnSpawnTileDestroy;
		_watchedTiles.Clear();
		if(_ground != null)
			_ground.OnGroundStillEvent -= OnGroundStillChanged;
	}
}
