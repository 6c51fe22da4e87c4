// Stand-in for ScheduledTaskManager (fluent delayed-call scheduler).
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
// ---- scheduling: ScheduledTaskManager.main.WaitFor(t).Then(cb) style fluent scheduler ----
public delegate bool UntilTaskPredicate(float elapsed);
public delegate void ScheduledTaskManagerDelegate();
public class ScheduledTaskQueue
{
    public ScheduledTaskQueue Then(ScheduledTaskManagerDelegate task) => throw new System.NotImplementedException();
    public ScheduledTaskQueue WaitFor(float seconds) => throw new System.NotImplementedException();
    public ScheduledTaskQueue WaitForFrame(int frames) => throw new System.NotImplementedException();
    public ScheduledTaskQueue WaitUntil(UntilTaskPredicate predicate) => throw new System.NotImplementedException();
}
public class ScheduledTaskManager : MonoBehaviour
{
    public static ScheduledTaskManager main { get; }
    public ScheduledTaskQueue WaitFor(float seconds) => throw new System.NotImplementedException();
    public ScheduledTaskQueue WaitForFrame(int frames) => throw new System.NotImplementedException();
    public ScheduledTaskQueue WaitUntil(UntilTaskPredicate predicate) => throw new System.NotImplementedException();
    public void StopAllTaskQueues() => throw new System.NotImplementedException();
}

