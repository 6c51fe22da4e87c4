/*
 * Runs a one-hit ice blocker. A tile destroyed in its uncaged container, or a direct Destroy call,
 * adds a combo score and calls DestroyMe. DestroyMe unsubscribes from the owner's event, plays the
 * crack effect, counts one ice and returns the blocker's object to the pool.
 */
using System.Collections.Generic;
using UnityEngine;

public class BlockerIce : BlockerBase
{
    private float _destroyPause;
    private Task _destroyRoutine;

    public BlockerIce(Blocker blocker)
    {
        Init();
        ownerBlocker = blocker;
        _stateMachine = blocker.stateMachine;
        InitBlocker();
    }

    private void InitBlocker()
    {
        ownerBlocker.OnTileDestriedEvent += OnTileDestroied;
        effect = EffectLibrary.GetInstance();
        DressMe();
        InitDurability();
        InitCurrentContainer();
    }

    private void InitCurrentContainer()
    {
        List<Blocker> nBlockers = ownerBlocker.currentContainer.GetCurrentBlockers();
        Tile currentTile = ownerBlocker.currentContainer.GetCurrentTile();
        if (currentTile)
        {
        }
        if(nBlockers!=null&&nBlockers.Count>0)
        {

            foreach(Blocker blk in nBlockers)
            {
            }
        }
    }

    private void DressMe()
    {
        ownerBlocker.blockerSprite.SetSprite(BlockerTypeEnum.Ice.ToString());
    }

    void OnTileDestroied(TileBehaviour destroiedTile)
    {
        // A null tile or a caged container leaves the ice untouched. Otherwise the score goes onto
        // the destroyed tile's extraScore instead of appearing as floating text.
        if (!ownerBlocker.currentContainer.isCaged && destroiedTile!=null)
        {
            comboScore = TileGameManager.Instance.GetComboScore(ConfigContext.Instance.configFiles.scorePoint.GetDestroyScoreByBlockerType(ownerBlocker.blockerType));
            TileGameManager.Instance.IncreaseScoreCount(comboScore);
            destroiedTile.extraScore = comboScore;
            DestroyMe();
        }
    }

    public override void Hit()
    {
        Debug.Log("blocker is hit~");
    }

    public override void InitDurability()
    {
        durability = 1;
    }

    public override void Destroy()
    {
        comboScore = TileGameManager.Instance.GetComboScore(ConfigContext.Instance.configFiles.scorePoint.GetDestroyScoreByBlockerType(ownerBlocker.blockerType));
        TileGameManager.Instance.IncreaseScoreCount(comboScore);
        // A direct destruction shows the score as floating text through showScore instead.
        FloatScoreData data = GetScoreData(comboScore.ToString());
        showScore.Show(data);
        DestroyMe();
    }

    private void DestroyMe()
    {
        // Unsubscribing first keeps this handler from running again once the object is back in the
        // pool.
        ownerBlocker.OnTileDestriedEvent -= OnTileDestroied;
        TileContainerBase tc = ownerBlocker.GetCurrentContainer();
        effect.CrackIce(tc.GetPosition());
        TileGameManager.Instance.IncreaseIceCount(1);
        ObjectPoolManager.Unspawn(ownerBlocker.gameObject);
    }

}
