// Stand-in for the TaskManager of the Task coroutine wrapper: a hidden DontDestroyOnLoad object whose MonoBehaviour runs every Task's coroutine.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TaskManager : MonoBehaviour
{
    private static TaskManager singleton;
    private static readonly List<Task> running = new List<Task>();

    /// <summary>Stops every running Task.</summary>
    public static void StopCoroutines()
    {
        foreach (Task task in running.ToArray())
            task.Stop();
    }

    internal static void Run(Task task, IEnumerator routine)
    {
        if (singleton == null)
        {
            GameObject go = new GameObject("TaskManager");
            go.hideFlags = HideFlags.HideInHierarchy;
            DontDestroyOnLoad(go);
            singleton = go.AddComponent<TaskManager>();
        }
        running.Add(task);
        singleton.StartCoroutine(routine);
    }

    internal static void Stop(Task task, IEnumerator routine)
    {
        running.Remove(task);
        if (singleton != null)
            singleton.StopCoroutine(routine);
    }

    internal static void Forget(Task task)
    {
        running.Remove(task);
    }
}
