// Stand-in for the Task/TaskManager coroutine wrapper: a Task runs its IEnumerator as a coroutine of the hidden TaskManager object and can be stopped.
using System.Collections;

public class Task
{
    private readonly IEnumerator coroutine;
    private IEnumerator wrapper;

    public Task(IEnumerator c, bool autoStart = true)
    {
        coroutine = c;
        if (autoStart)
        {
            Running = true;
            wrapper = Wrapper();
            TaskManager.Run(this, wrapper);
        }
    }

    public bool Running { get; private set; }

    public void Stop()
    {
        if (!Running)
            return;
        Running = false;
        TaskManager.Stop(this, wrapper);
    }

    // Steps the routine; what it yields (null, WaitForSeconds, a nested IEnumerator...) is handed on to the coroutine loop.
    private IEnumerator Wrapper()
    {
        while (coroutine.MoveNext())
        {
            yield return coroutine.Current;
        }
        Running = false;
        TaskManager.Forget(this);
    }
}
