/// <summary>
/// Leaf condition met once the current level is at least the target level.
/// </summary>
public class ReachLevel : TaskNodeLeaf {
	private int targetLevel;
	
	public ReachLevel(int tarLevel) {
		targetLevel = tarLevel;
	}
	
	public override bool Update(TaskData data) {
		return data.currentLevel >= targetLevel;
	}
}
