using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of Pet and Evilness. It holds the animator, the queue of collected items that Play turns
/// into throws or hits, and the idle loop: after OnSpwnFinished, every frame checks taps
/// (TouchActor) and, once the hold-off time has run out, random idle gestures (RandomAction).
/// </summary>
public abstract class Actor : MonoBehaviour
{
    public Animator animator;
    public bool attack;
    public CameraShake cameraShake;

    protected int _randomState;
    protected float randomTime;
    /// <summary>
    /// Hold-off before random gestures; Awake and every counted tap set it to 5 s.
    /// </summary>
    protected float time;
    protected Queue<ItemTypeEnum> itemTypeSequence;
    protected Transform root;
    protected Camera _playerCamera;

    private bool _spawned;

    protected abstract void TouchActor();
    public abstract void RandomAction();
    public abstract void FreeTimeAction(int a);
    public abstract void PlayAnimation();
    public abstract void Combo(int combo);
    public abstract void Play();

    /// <summary>
    /// Runs only after OnSpwnFinished has placed the actor in the battle field.
    /// </summary>
    protected void Update()
    {
        if (!_spawned)
        {
            return;
        }
        TouchActor();
        if (time > 0)
        {
            time -= Time.deltaTime;
            return;
        }
        RandomAction();
    }

    /// <summary>
    /// Called by TileGameManager once the actor has been parented to its spawn point. Pet and
    /// enemy spawn points share one root, where Init looks for the other actor. Taps are cast
    /// from the battle camera (tagged "ButtomCamera"), and its CameraShake is the one hits shake.
    /// </summary>
    public void OnSpwnFinished()
    {
        root = transform.root;
        GameObject battleCamera = GameObject.FindGameObjectWithTag("ButtomCamera");
        if (battleCamera != null)
        {
            _playerCamera = battleCamera.GetComponent<Camera>();
            cameraShake = battleCamera.GetComponent<CameraShake>();
        }
        _spawned = true;
    }

    /// <summary>
    /// Message target of TileGameManager.SentItemToAnimation. The item is queued, and Play runs once
    /// the board is still, so every item collected by one move is played together.
    /// </summary>
    public void UpdateAnimation(ItemTypeEnum item)
    {
        itemTypeSequence.Enqueue(item);
        WaitForMatch1(Play, null);
    }

    /// <summary>
    /// Calls onMatched on the first frame on which no match, drop, slide, destruction or tile move
    /// is running on the board. data is not used.
    /// </summary>
    protected void WaitForMatch1(Action onMatched, object data)
    {
        ScheduledTaskManager.main.WaitUntil(BoardIsStill).Then(() =>
        {
            onMatched();
        });
    }

    private bool BoardIsStill(float elapsed)
    {
        TileGameManager manager = TileGameManager.Instance;
        return !(manager.tileMerge.merging
                 || manager.isInTriggerSpecialCheckRoutine
                 || manager.isInMergePostCheckRoutine
                 || manager.destroying
                 || manager.isSliding
                 || manager.isDroping
                 || manager.isTileMoveing);
    }
}
