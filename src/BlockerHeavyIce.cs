/*
 * Runs a two-layer ice blocker that turns into plain ice instead of being removed. It listens to
 * its owner's tile-destroyed event. When a tile in its uncaged container is destroyed, or when
 * Destroy is called, it adds a combo score and calls DestroyMe. DestroyMe either lowers durability
 * or, at 2 or below, changes the owner's type to Ice, plays the crack effect, counts one ice and
 * stops listening.
 */
using System.Collections.Generic;
using UnityEngine;

public class BlockerHeavyIce : BlockerBase
{
    public BlockerHeavyIce(Blocker blocker)
    {
        Init();
        ownerBlocker = blocker;
        _stateMachine = blocker.stateMachine;
        InitBlocker();
    }

    private void InitBlocker()
    {
        ownerBlocker.OnTileDestriedEvent += OnTileDestroied;

        DressMe();
        InitCurrentContainer();
        InitDurability();

        //cache effect library
        effect = EffectLibrary.GetInstance();
    }

    void OnTileDestroied(TileBehaviour destroiedTile)
    {
        if (!ownerBlocker.currentContainer.isCaged && destroiedTile != null)
        {
            // The score is looked up by the owner's current blockerType and passed through
            // GetComboScore. On this path it is stored on the destroyed tile as extraScore instead
            // of being shown as floating text.
            comboScore = TileGameManager.Instance.GetComboScore(ConfigContext.Instance.configFiles.scorePoint.GetDestroyScoreByBlockerType(ownerBlocker.blockerType));
            TileGameManager.Instance.IncreaseScoreCount(comboScore);
            destroiedTile.extraScore = comboScore;

            DestroyMe();
        }
    }



    private void DressMe()
    {
        ownerBlocker.blockerSprite.SetSprite(BlockerTypeEnum.HeavyIce.ToString());
    }

    private void InitCurrentContainer()
    {
        List<Blocker> nBlockers = ownerBlocker.currentContainer.GetCurrentBlockers();
        Tile currentTile = ownerBlocker.currentContainer.GetCurrentTile();
        if (currentTile)
        {
        }
    }

    public override void InitDurability()
    {
        durability = 2;
    }

    public override void Hit()
    {
        Debug.Log("heavy ice is hit.");
    }

    public override void Destroy()
    {
        comboScore = TileGameManager.Instance.GetComboScore(ConfigContext.Instance.configFiles.scorePoint.GetDestroyScoreByBlockerType(ownerBlocker.blockerType));
        TileGameManager.Instance.IncreaseScoreCount(comboScore);
        FloatScoreData data = GetScoreData(comboScore.ToString());
        showScore.Show(data);

        DestroyMe();
    }

    public void DestroyMe()
    {
        // Above 2, a hit only cracks the ice and decrements durability. At 2 or below, the blocker
        // converts and this handler is unsubscribed, so no further tile events reach this object.
        if (durability > 2)
        {
            Debug.Log("heavy ice durability: " + durability);
            TileContainerBase tempC= ownerBlocker.GetCurrentContainer();
            effect.CrackIce(tempC.GetPosition());
            ownerBlocker.SetNewlyConvert();
            
            durability--;
        }
        else{
            // The blocker stays in its cell with its type switched to Ice; it is not unspawned
            // here.
            ownerBlocker.blockerType = BlockerTypeEnum.Ice;
            TileContainerBase tc = ownerBlocker.GetCurrentContainer();
            effect.CrackIce(tc.GetPosition());
            TileGameManager.Instance.IncreaseIceCount(1);
            ownerBlocker.SetNewlyConvert();
            ownerBlocker.OnTileDestriedEvent -= OnTileDestroied;

        }
    }
}
