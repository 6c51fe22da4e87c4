/// <summary>
/// Player progress values that condition nodes compare their targets against.
/// </summary>
public class TaskData {
	public int currentLevel;
	public int currentStars;
}
