using UnityEngine;

public enum TaskType
{
	/// <summary>
	/// 0 names no task, so a config row without a type makes TaskFactory.GenerateTask return null.
	/// </summary>
	ScoreAtLevel				= 1,
	ArchiveStars				= 2,
}
