/// <summary>
/// Star task: accepted through a FinishCertainTask check on preTask, and complete once the star
/// count reaches starsToArchive.
/// </summary>
public class TaskArchiveStars : GameTask {
	public TaskArchiveStars() {}
	
	public override void Init(TaskConfigData data) {
		base.Init(data);
		
		FinishCertainTask finishTaskCheck = new FinishCertainTask(data.preTask);
		acceptConditionRoot = finishTaskCheck;
		
		StarsMoreThan starsCheck = new StarsMoreThan(data.starsToArchive);
		taskContentRoot = starsCheck;
	}
}
