/// <summary>
/// Base condition node; Update reports whether the condition holds, true by default.
/// </summary>
public abstract class TaskNode {
	public TaskNode() {}
	
	public virtual bool Update(TaskData data) {
		return true;
	}
}
