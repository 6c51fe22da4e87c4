/// <summary>
/// True only if every child is true; the &amp;&amp; stops checking children after the first false.
/// No children gives true.
/// </summary>
public class TaskNodeAnd : TaskNodeComposite {
	public TaskNodeAnd() {}
	
	public override bool Update(TaskData data) {
		bool ret = true;
		foreach (TaskNode node in children) {
			ret = ret && node.Update(data);
		}
		
		return ret;
	}
}
