/// <summary>
/// Leaf condition that stores a level and a score threshold for a score check.
/// </summary>
public class ScoreAtLevel : TaskNodeLeaf {
	private int level;
	private int score;
	
	public ScoreAtLevel(int lvl, int sc) {
		level = lvl;
		score = sc;
	}
	
	public override bool Update(TaskData data) {
		int currentSc = 0;
		return currentSc >= score;
	}
}
