/*
 * Config record for one task, read by GameTask.Init and by the subclass Init chosen by type.
 */
using System.Collections.Generic;

public class TaskConfigData {
	public int id;
	public TaskType type;
	public string name;
	public string description;
	public int acceptLevel;
	public int preTask;
	
	public int scoreAtCertainLevel;
	public int certainLevel;

	public int targetLevelToReach;
	public int starsToArchive;

	public List<int> rewards;
}
