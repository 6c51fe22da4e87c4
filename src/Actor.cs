using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class Actor : MonoBehaviour
{
    // shared base of Pet and Evilness (both src)
    public Animator animator;
    public bool attack;
    protected int _randomState;
    protected float randomTime;
    protected float time;
    protected Queue<ItemTypeEnum> itemTypeSequence;
    protected Transform root;
    protected Camera _playerCamera;
    protected virtual void TouchActor() => throw new System.NotImplementedException();
    public virtual void RandomAction() => throw new System.NotImplementedException();
    public virtual void FreeTimeAction(int a) => throw new System.NotImplementedException();
    public virtual void PlayAnimation() => throw new System.NotImplementedException();
    public virtual void Combo(int combo) => throw new System.NotImplementedException();
    public virtual void Play() => throw new System.NotImplementedException();
    public void OnSpwnFinished() => throw new System.NotImplementedException();
    protected void WaitForMatch1(Action onMatched, object data) => throw new System.NotImplementedException();
    public CameraShake cameraShake;   // only used via Evilness (EvilnessBeHit.cs)
}
