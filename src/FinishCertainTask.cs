/// <summary>
/// Leaf condition that keeps a task ID; its Update returns true for any data.
/// </summary>
public class FinishCertainTask : TaskNodeLeaf {
	private int taskToFinish;
	
	public FinishCertainTask(int taskId) {
		taskToFinish = taskId;
	}
	
	public override bool Update(TaskData data) {
		return true;
	}
}
