/*
 * Shows one failure condition: IsAchieve shows the right sprite when true and the wrong sprite
 * when false, SetReason sets the tip text, and missing references are skipped.
 */
using UnityEngine;
public class FailureComponent : GameBaseComponent {
	public UISprite _rightSprite;
	public UISprite _wrongSprite;
	public TextMeshProController _tipsLabel;
	private bool _isAchieve;
	public bool IsAchieve
	{
		set
		{
			if(_rightSprite != null)
				_rightSprite.enabled = value;
			if(_wrongSprite != null)
				_wrongSprite.enabled = !value;
		}
	}

	protected override void Awake ()
	{
		base.Awake ();
	}

	public void SetReason(string _reason)
	{
		if(_tipsLabel != null)
			_tipsLabel.text = _reason;
	}

}
