/// <summary>
/// Leaf condition met when the current star count reaches or exceeds the target.
/// </summary>
public class StarsMoreThan : TaskNodeLeaf {
	private int targetStars;
	
	public StarsMoreThan(int tarStars) {
		targetStars = tarStars;
	}
	
	public override bool Update(TaskData data) {
		return data.currentStars >= targetStars;
	}
}
