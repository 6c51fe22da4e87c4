// Stand-in for Task/TaskManager coroutine wrapper (Ken Rockot's TaskManager.cs, customised).
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
// ---- Ken Rockot's public-domain coroutine wrapper "TaskManager.cs" (Task + TaskManager), customised (StopCoroutines) ----
public class Task
{
    public delegate void FinishedHandler(bool manual);
    public event FinishedHandler Finished;
    public Task(IEnumerator c, bool autoStart = true) => throw new System.NotImplementedException();
    public bool Running { get; }
    public bool Paused { get; }
    public void Start() => throw new System.NotImplementedException();
    public void Stop() => throw new System.NotImplementedException();
    public void Pause() => throw new System.NotImplementedException();
    public void Unpause() => throw new System.NotImplementedException();
}
public class TaskManager : MonoBehaviour
{
    public static void StopCoroutines() => throw new System.NotImplementedException();
}

