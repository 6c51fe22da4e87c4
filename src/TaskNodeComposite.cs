/*
 * Base for condition nodes with an ordered child list, filled by AddChild and checked by
 * subclasses in insertion order.
 */
using System.Collections.Generic;

public abstract class TaskNodeComposite : TaskNode {
	protected List<TaskNode> children;
	
	public TaskNodeComposite() {
		children = new List<TaskNode>();
	}
	
	public void AddChild(TaskNode node) {
		children.Add(node);
	}
	
	public override bool Update(TaskData data) {
		return true;
	}
}
