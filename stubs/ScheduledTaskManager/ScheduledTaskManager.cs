// Stand-in for the fluent ScheduledTaskManager: WaitFor/WaitForFrame/WaitUntil(...).Then(...) queues run by the Update of a hidden DontDestroyOnLoad object.
using System.Collections.Generic;
using UnityEngine;

public delegate bool UntilTaskPredicate(float elapsed);

public delegate void ScheduledTaskManagerDelegate();

public class ScheduledTaskManager : MonoBehaviour
{
    private static ScheduledTaskManager _main;
    private readonly List<ScheduledTaskQueue> _queues = new List<ScheduledTaskQueue>();
    // Counts StopAllTaskQueues calls, so an Update pass stops when a callback clears the queues.
    private int _generation;

    public static ScheduledTaskManager main
    {
        get
        {
            if (_main == null)
            {
                GameObject go = new GameObject("ScheduledTaskManager");
                go.hideFlags = HideFlags.HideInHierarchy;
                DontDestroyOnLoad(go);
                _main = go.AddComponent<ScheduledTaskManager>();
            }
            return _main;
        }
    }

    /// <summary>Runs the callbacks once <paramref name="seconds"/> of game time have passed.</summary>
    public ScheduledTaskQueue WaitFor(float seconds)
    {
        float start = Time.time;
        return Add(elapsed => Time.time - start >= seconds);
    }

    /// <summary>Runs the callbacks in the Update of the frame <paramref name="frames"/> frames after this one.</summary>
    public ScheduledTaskQueue WaitForFrame(int frames)
    {
        int start = Time.frameCount;
        return Add(elapsed => Time.frameCount - start >= frames);
    }

    /// <summary>Runs the callbacks in the first Update where the predicate, given the seconds waited so far, answers true.</summary>
    public ScheduledTaskQueue WaitUntil(UntilTaskPredicate predicate)
    {
        return Add(predicate);
    }

    /// <summary>Drops every waiting queue; their callbacks never run.</summary>
    public void StopAllTaskQueues()
    {
        _queues.Clear();
        _generation++;
    }

    private ScheduledTaskQueue Add(UntilTaskPredicate ready)
    {
        ScheduledTaskQueue queue = new ScheduledTaskQueue(ready, Time.time);
        _queues.Add(queue);
        return queue;
    }

    void Update()
    {
        int generation = _generation;
        foreach (ScheduledTaskQueue queue in _queues.ToArray())
        {
            if (generation != _generation)
                return;
            if (queue.Ready())
            {
                _queues.Remove(queue);
                queue.Run();
            }
        }
    }
}

public class ScheduledTaskQueue
{
    private readonly UntilTaskPredicate _ready;
    private readonly float _start;
    private readonly List<ScheduledTaskManagerDelegate> _tasks = new List<ScheduledTaskManagerDelegate>();

    internal ScheduledTaskQueue(UntilTaskPredicate ready, float start)
    {
        _ready = ready;
        _start = start;
    }

    /// <summary>Adds a callback to run when the wait is over.</summary>
    public ScheduledTaskQueue Then(ScheduledTaskManagerDelegate task)
    {
        _tasks.Add(task);
        return this;
    }

    internal bool Ready()
    {
        return _ready(Time.time - _start);
    }

    internal void Run()
    {
        foreach (ScheduledTaskManagerDelegate task in _tasks)
            task();
    }
}
