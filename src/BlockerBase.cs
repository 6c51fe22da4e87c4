using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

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
    protected void Init() => throw new System.NotImplementedException();
    protected FloatScoreData GetScoreData(string score) => throw new System.NotImplementedException();
    protected void TriggerToSpawnAll() => throw new System.NotImplementedException();
    protected void CageTriggerToSpawnAll() => throw new System.NotImplementedException();
    public virtual void InitDurability() => throw new System.NotImplementedException();
    public virtual void Hit() => throw new System.NotImplementedException();
    public virtual void Destroy() => throw new System.NotImplementedException();
}
