/// <summary>
/// Checks children in order and returns true at the first true one; no children gives false.
/// </summary>
public class TaskNodeOr : TaskNodeComposite {
	public TaskNodeOr() {}
	
	public override bool Update(TaskData data) {
		foreach (TaskNode node in children) {
			if (node.Update(data)) {
				return true;
			}
		}
		
		return false;
	}
}
