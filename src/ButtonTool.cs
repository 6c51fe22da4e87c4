using UnityEngine;

/// <summary>
/// Handles the device's hardware keys each frame: the back key (Escape) quits the game.
/// </summary>
public class ButtonTool
{
	private static ButtonTool _instance;

	public static ButtonTool GetInstance()
	{
		if (_instance == null)
		{
			_instance = new ButtonTool();
		}
		return _instance;
	}

	public void OnUpdate()
	{
		if (Input.GetKeyUp(KeyCode.Escape))
		{
			Application.Quit();
		}
	}
}
