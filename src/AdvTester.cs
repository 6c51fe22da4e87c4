/*
 * Collects text fragments as the arrow, B and A keys are released, logs the collected text when 5
 * is released and loads the AdvTest scene if it matches, and clears the text when 6 is released.
 */
using UnityEngine;

public class AdvTester : MonoBehaviour
{
	private string campareString;
	
	void Start()
	{
		ResetString();
	}
	
	void Update()
	{
		// The checks run in this fixed order, so keys released in the same frame append in this
		// order; releasing up, down, left, right, B, A, A, B in turn yields the target text.
		CheckUp();
		CheckDown();
		CheckLeft();
		CheckRight();
		CheckB();
		CheckA();
		CheckGeneratedString();
		ResetString();
	}
	
	private void CheckUp()
	{
		if(Input.GetKeyUp(KeyCode.UpArrow))
		{
			campareString += "Es";
		}
	}
	
	private void CheckDown()
	{
		if(Input.GetKeyUp(KeyCode.DownArrow))
		{
			campareString += "089E";
		}
	}
	
	private void CheckLeft()
	{
		if(Input.GetKeyUp(KeyCode.LeftArrow))
		{
			campareString += "D0";
		}
	}
	
	private void CheckRight()
	{
		if(Input.GetKeyUp(KeyCode.RightArrow))
		{
			campareString += "OPDs-";
		}
	}
	
	private void CheckB()
	{
		if(Input.GetKeyUp(KeyCode.B))
		{
			campareString += "TrQ";
		}
	}
	
	private void CheckA()
	{
		if(Input.GetKeyUp(KeyCode.A))
		{
			campareString += "-8I2";
		}
	}
	
	private void CheckGeneratedString()
	{
		if(Input.GetKeyUp(KeyCode.Alpha5))
		{
			Debug.Log("Result:");
			Debug.Log(campareString);
			if(campareString == "Es089ED0OPDs-TrQ-8I2-8I2TrQ")
			{
				Loader.LoadScene("AdvTest");
			}
		}
	}
	
	private void ResetString()
	{
		if(Input.GetKeyUp(KeyCode.Alpha6))
		{
			campareString = string.Empty;
		}
	}
}
