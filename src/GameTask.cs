/// <summary>
/// Base task. Init copies the ID, type, name and description from a config record and adds each
/// listed reward ID with count 1, so a repeated ID adds up. Subclasses call base Init and then
/// build the accept and content condition trees. Acceptable and Update check those trees against a
/// TaskData, and a root that is not set counts as met.
/// </summary>
public abstract class GameTask {
	protected int id;
	public int ID {
		get {
			return id;
		}
	}
	
	protected TaskType type;
	protected string name;
	public string Name {
		get {
			return name;
		}
	}
	
	protected string description;
	public string Description {
		get {
			return description;
		}
	}
	
	protected TaskNode acceptConditionRoot;
	protected TaskNode taskContentRoot;
	protected TaskReward reward;
	public TaskReward Reward {
		get {
			return reward;
		}
	}
	
	public GameTask() {
		acceptConditionRoot = null;
		taskContentRoot = null;
		reward = new TaskReward();
	}
	
	public virtual void Init(TaskConfigData data) {
		id = data.id;
		
		type = data.type;
		name = data.name;
		description = data.description;
		
		for(int i = 0; i < data.rewards.Count; ++i) {
			reward.AddReward(data.rewards[i], 1);
		}
	}
	
	public bool Acceptable(TaskData data) {
		if (acceptConditionRoot == null) {
			return true;
		}
		return acceptConditionRoot.Update(data);
	}
	
	public bool Update(TaskData data) {
		if (taskContentRoot == null) {
			return true;
		}
		return taskContentRoot.Update(data);
	}
}
