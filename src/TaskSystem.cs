/*
 * Keeps the task lists. On a two-second timer it moves potential tasks whose accept conditions
 * hold into the running list and then checks each running task. The finished-task table and the
 * task factory are created here.
 */
using System.Collections.Generic;

public class TaskSystem {
	private List<GameTask> potentialTasks;
	private List<GameTask> runningTasks;
	private TaskData taskData;
	private float timeToUpdateTask = 2.0f;
	private float accTimeToUpdateTask;
	
	private Dictionary<int, int> finishedTasks;
	private TaskFactory taskFactory;
	
	public TaskSystem() {
		taskFactory = new TaskFactory();
		potentialTasks = new List<GameTask>();
		runningTasks = new List<GameTask>();
		finishedTasks = new Dictionary<int, int>();
		taskData = new TaskData();
		
		// Starting at minus the interval means the first check comes one full interval after
		// creation.
		accTimeToUpdateTask = -timeToUpdateTask;
	}
	
	/// <summary>
	/// The timer counts up from -2 by Time.deltaTime. When it reaches 0 or more, 2 is taken off and
	/// the checks run. With 0.5 s frames it goes -2, -1.5, -1, -0.5, 0, then runs and returns to
	/// -2. Overshoot carries over: -0.1 plus 0.3 gives 0.2, which becomes -1.8.
	/// </summary>
	public void Update(float dt) {
		if (accTimeToUpdateTask < 0) {
			accTimeToUpdateTask += UnityEngine.Time.deltaTime;
			if (accTimeToUpdateTask >= 0) {
				accTimeToUpdateTask -= timeToUpdateTask;
				FillTaskData();
				UpdateTasks();
			}
		}
	}
	
	private void UpdateTasks() {
		for (int i = 0; i < potentialTasks.Count; ++i) {
			GameTask task = potentialTasks[i];
			if(task.Acceptable(taskData)) {
				// After RemoveAt the next task shifts into index i, so i is decremented to check
				// that task rather than skip it.
				potentialTasks.RemoveAt(i);
				runningTasks.Add(task);
				--i;
			}
		}
		
		for (int i = 0; i < runningTasks.Count; ++i) {
			GameTask task = runningTasks[i];
			if(task.Update(taskData)) {
				
			}
		}
	}
	
	/**
	 * Fill current data for task system.
	 */
	private void FillTaskData() {
		
	}
	
	private void Serialize() {
		
	}
}
