/// <summary>
/// Base for single-check conditions; its own Update returns true.
/// </summary>
public class TaskNodeLeaf : TaskNode {
	public TaskNodeLeaf() {}
	
	public override bool Update(TaskData data) {
		return true;
	}
}
