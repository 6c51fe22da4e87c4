/*
 * Adds up reward counts per item ID: adding ID 5 twice with count 1 gives Rewards[5] == 2.
 */
using System.Collections.Generic;

public class TaskReward {
	private Dictionary<int, int> rewards;
	public Dictionary<int, int> Rewards {
		get {
			return rewards;
		}
	}
	
	public TaskReward() {
		rewards = new Dictionary<int, int>();
	}

	public void AddReward(int itemID, int count = 1) {
		if (rewards.ContainsKey(itemID)) {
			rewards[itemID] += count;
		} else {
			rewards.Add(itemID, count);
		}
	}
}
