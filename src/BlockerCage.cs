/*
 * Marks its container caged and listed among obstacles, and ends either when the tile inside is
 * destroyed, unless an item converted it, or when Destroy is called. Both paths add score and then
 * call DestroyMe, which only flags the work. On the blocker's next LateUpdate the cage flag is
 * cleared, handlers are removed, the column is marked changed, an empty container is set to
 * Unfilled and the blocker returns to the pool.
 */
using UnityEngine;

public class BlockerCage : BlockerBase {
	private Task _destroyRoutine;
	private float _destroyPause;
	private bool _destroyedDone;

	public BlockerCage(Blocker blocker){
		Init();
		effect = EffectLibrary.GetInstance();
		ownerBlocker = blocker;
		_stateMachine = blocker.stateMachine;
		InitBlocker();
	}

	private void InitBlocker(){
		// Starts true so OnLateUpdate does nothing until DestroyMe clears it.
		_destroyedDone = true;
		ownerBlocker.OnTileDestriedEvent += OnTileDestroied;
		ownerBlocker.LateUpdateEvent += OnLateUpdate;
		ownerBlocker.currentContainer.isCaged = true;
		// The Contains check keeps the container from being listed twice.
		if (!TileGameManager.Instance.obstacleContainers.Contains( ownerBlocker.currentContainer )) {
			TileGameManager.Instance.obstacleContainers.Add( ownerBlocker.currentContainer );	
		}
		DressMe();
		InitDurability();
	}

	private void DressMe(){		
		ownerBlocker.blockerSprite.SetSprite( BlockerTypeEnum.Cage.ToString() );
	}

	private void OnTileDestroied(TileBehaviour destroiedTile)
	{
		if( destroiedTile != null && !destroiedTile.convertedByItem){
			
			comboScore = TileGameManager.Instance.GetComboScore(ConfigContext.Instance.configFiles.scorePoint.GetDestroyScoreByBlockerType( ownerBlocker.blockerType ) );
			TileGameManager.Instance.IncreaseScoreCount( comboScore );

			// A specially destroyed tile shows the cage score here and has its flag reset;
			// otherwise the score rides on the tile as extraScore.
			if(destroiedTile.speciallyDestroied)
			{
				destroiedTile.speciallyDestroied = false;
				FloatScoreData scoreData = GetScoreData( comboScore.ToString() );
				showScore.Show( scoreData );
			}else{
				destroiedTile.extraScore = comboScore;
			}
			effect.Cage(ownerBlocker.GetTransform().position);
			DestroyMe();
		} 
	}

	public override void Hit () {

	}

	public override void InitDurability () {
		durability = 1;
	}

	public override void Destroy () {
		// there for empty block
		if (!destroied) {
			destroied = true;
			int tmpScore = TileGameManager.Instance.GetComboScore(ConfigContext.Instance.configFiles.scorePoint.GetDestroyScoreByBlockerType( ownerBlocker.blockerType ) );
			TileGameManager.Instance.IncreaseScoreCount( tmpScore );
			FloatScoreData scoreData = GetScoreData( tmpScore.ToString() );			
			showScore.Show( scoreData );
			DestroyMe();
		} 
	}

	private void DestroyMe(){
		_destroyPause = TileGameManager.Instance.configData.destroyPause;
		_destroyedDone = false;
	}

	private void OnLateUpdate(){
		if (!_destroyedDone) {
			// Set first so the teardown runs a single time.
			_destroyedDone = true;
			ownerBlocker.currentContainer.isCaged = false;
			CageTriggerToSpawnAll();
			ownerBlocker.OnTileDestriedEvent -= OnTileDestroied;
			ownerBlocker.LateUpdateEvent -= OnLateUpdate;
			ownerBlocker.currentContainer.groundContainer.column.changed = true;
			Tile tile = ownerBlocker.currentContainer.GetCurrentTile();
			if ( !tile ) {
				ownerBlocker.currentContainer.containerState = TileContainerStateEnum.Unfilled;
			}
			ObjectPoolManager.Unspawn( ownerBlocker.gameObject );
		}
	}
}
