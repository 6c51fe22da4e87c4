/*
 * Shows a message in a text label: the text is set while the label is hidden, shown 0.15 s later,
 * then refreshed again 0.05 s after that.
 */
using UnityEngine;
public class ExceptionTran : MonoBehaviour {

	public TextMeshProController _excLabel;
	
	void Awake () {
		_excLabel.IsOpen = false;	
	}

	public void setExceptionLabel(string _str)
	{
		if(_excLabel == null) return;
		_excLabel.text = _str;
		_excLabel.IsOpen = false;
		ScheduledTaskManager.main.WaitFor(0.15f).Then(delegate {
			_excLabel.IsOpen = true;
			_excLabel.Refresh();
			ScheduledTaskManager.main.WaitFor(0.05f).Then(delegate {
				_excLabel.Refresh();
			});
		});
	}

	void OnEnable()
	{
	}

}
