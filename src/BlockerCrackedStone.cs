/*
 * Makes its container a filled obstacle and breaks when a neighbouring tile is destroyed normally.
 * Destroy does the immediate part: collider off, column count raised, effect played, container
 * notified, and _destroyedDone cleared. On the next LateUpdate the container is reopened and
 * marked just destroyed, score and stone count rise, and the blocker returns to the pool.
 */
using UnityEngine;

public class BlockerCrackedStone : BlockerBase {
	private Task _destroyRoutine;
	private float _destroyPause;
	private bool _destroyedDone;

	public BlockerCrackedStone(Blocker blocker){
		ownerBlocker = blocker;
		_stateMachine = blocker.stateMachine;		
		InitBlocker();
	}

	private void InitBlocker(){
		if (!TileGameManager.Instance.obstacleContainers.Contains(ownerBlocker.currentContainer)) {
			TileGameManager.Instance.obstacleContainers.Add( ownerBlocker.currentContainer );	
		}
		// Starts true so OnLateUpdate waits until Destroy clears it.
		_destroyedDone = true;		
		ownerBlocker.LateUpdateEvent += OnLateUpdate;
		ownerBlocker.OnTileNeighbourDestroiedEvent += OnTileNeighbourDestroied;
		ownerBlocker.currentContainer.isObstacle = true;
		ownerBlocker.currentContainer.containerState = TileContainerStateEnum.Filled;
		effect = EffectLibrary.GetInstance();
		DressMe();
		InitDurability();
	}

	private void DressMe(){
		ownerBlocker.blockerSprite.SetSprite( BlockerTypeEnum.CrackedStone.ToString() );
	}

	private void OnTileNeighbourDestroied( TileBehaviour destroiedTile){
		// Ignores tiles that were specially destroyed or converted by an item, and any destruction
		// while this blocker is newly converted.
		if( !destroiedTile.speciallyDestroied && destroiedTile != null && !destroiedTile.convertedByItem && !ownerBlocker.newlyConverted ){
			Destroy ();
		}
	}

	public override void InitDurability () {
	
	}
	
	public override void Hit () {
		
	}

	public override void Destroy()
	{
		if (ownerBlocker.name == "Blocker_81") {
			Debug.LogError("in crack stone!!");
		}
		_destroyPause = TileGameManager.Instance.configData.destroyPause;
		ownerBlocker.currentContainer.groundContainer.IncreaseDestroiedColumTileCount();
		ownerBlocker.Mute( true );
		// The container leaves obstacleContainers at once, while isObstacle stays true until the
		// LateUpdate pass.
		TileGameManager.Instance.obstacleContainers.Remove( ownerBlocker.currentContainer );
		ownerBlocker.OnTileNeighbourDestroiedEvent -= OnTileNeighbourDestroied;
		tc = ownerBlocker.GetCurrentContainer();
		effect.CrackStone(tc.transform.position);            
		tc.OnTileDestroied( null );
		ownerBlocker.currentContainer.groundContainer.column.changed = true;
		_destroyedDone = false;
	}

	private void OnLateUpdate(){
		if (!_destroyedDone) {
			_destroyedDone = true;
			TriggerToSpawnAll();			
			ownerBlocker.currentContainer.containerState = TileContainerStateEnum.Unfilled;
			ownerBlocker.currentContainer.isObstacle = false;
			ownerBlocker.currentContainer.SetJustDestroiedMarkOn( 4 );

			int tmpScore = TileGameManager.Instance.GetComboScore(ConfigContext.Instance.configFiles.scorePoint.GetDestroyScoreByBlockerType( ownerBlocker.blockerType ) );
			TileGameManager.Instance.IncreaseScoreCount( tmpScore );
			// One stone is counted per cracked stone broken.
			TileGameManager.Instance.IncreaseStoneCount( 1 );	
			ownerBlocker.LateUpdateEvent -= OnLateUpdate;
			ObjectPoolManager.Unspawn( ownerBlocker.gameObject );
		}
	}
}
