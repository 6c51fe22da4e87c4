/*
 * Builds tasks from config records keyed by task ID; the constructor fills those records through
 * LoadTaskConfigData.
 */
using System.Collections.Generic;

public class TaskFactory {

	private Dictionary<int, TaskConfigData> taskConfigs;
	
	public TaskFactory() {
		taskConfigs = new Dictionary<int, TaskConfigData>();
		LoadTaskConfigData();
	}
	
	/// <summary>
	/// Returns null for an unknown ID or for a type with no case below. Otherwise the new task is
	/// initialised from its config before it is returned.
	/// </summary>
	public GameTask GenerateTask(int taskId) {
		if (taskConfigs.ContainsKey(taskId)) {
			TaskConfigData data = taskConfigs[taskId];
			
			GameTask task = null;
			
			switch(data.type) {
				case TaskType.ScoreAtLevel:
					task = new TaskScoreAtLevel();
					break;
				case TaskType.ArchiveStars:
					task = new TaskArchiveStars();
					break;
				default:
					break;
			}
			
			if (task != null) {
				task.Init(data);
			}
			
			return task;
		}
		
		return null;
	}
	
	private void LoadTaskConfigData() {
		
	}
}
