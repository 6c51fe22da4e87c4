/// <summary>
/// Task accepted when both the pre-task check and the acceptLevel check pass, and complete when
/// both the target-level check and the score check pass. Both roots are AND nodes, so every child
/// must be true and checks stop at the first failure.
/// </summary>
public class TaskScoreAtLevel : GameTask {
	public TaskScoreAtLevel() {}
	
	public override void Init(TaskConfigData data) {
		base.Init(data);
		
		TaskNodeAnd acceptRoot = new TaskNodeAnd();
		FinishCertainTask finishTaskCheck = new FinishCertainTask(data.preTask);
		ReachLevel reachLevelCheck = new ReachLevel(data.acceptLevel);
		acceptRoot.AddChild(finishTaskCheck);
		acceptRoot.AddChild(reachLevelCheck);
		acceptConditionRoot = acceptRoot;
		
		TaskNodeAnd contentRoot = new TaskNodeAnd();
		ReachLevel reachTargetLevelCheck = new ReachLevel(data.targetLevelToReach);
		ScoreAtLevel scoreCheck = new ScoreAtLevel(data.certainLevel, data.scoreAtCertainLevel);
		contentRoot.AddChild(reachTargetLevelCheck);
		contentRoot.AddChild(scoreCheck);
		taskContentRoot = contentRoot;
	}
}
