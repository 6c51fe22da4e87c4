/*
 * Wraps a button made of front and back visual groups. SelectButton true shows the front widgets
 * and text and hides the back group; false does the reverse. EnableButton toggles the BoxCollider
 * that takes clicks, EnableCheck shows the check sprite, and UpdateLabelInfo sets the label. Awake
 * starts with the front group shown.
 */
using UnityEngine;
public class ImageButtonComponent : GameBaseComponent {

	public Transform _frontGroup;
	public Transform _backGroup;
	public UISprite _enableSprite;
	public UILabel _label;
	private BoxCollider _collider;

	protected override void Awake ()
	{
		base.Awake ();
		// The collider has to be on this same object; without one, EnableButton does nothing.
		_collider = _transform.GetComponent<BoxCollider>();
		SelectButton = true;
	}

	public bool EnableButton
	{
		set
		{
			if(_collider == null)
				return;
			_collider.enabled = value;
		}
	}
	
	public string UpdateLabelInfo{
		set
		{
			if(_label == null)
				return;
			_label.text = value;
		}
	}

	public bool EnableCheck
	{
		set
		{
			if(_enableSprite == null)
				return;
			_enableSprite.enabled = value;
		}
	}

	public bool SelectButton
	{
		set
		{
			// Without both groups nothing changes. Text controllers are switched through IsOpen,
			// separately from the widgets' enabled flag.
			if(_frontGroup == null || _backGroup == null) return;
			UIWidget[] _fonts = _frontGroup.GetComponentsInChildren<UIWidget>();
			UIWidget[] _backs = _backGroup.GetComponentsInChildren<UIWidget>();

			TextMeshProController[] _fontTmps = _frontGroup.GetComponentsInChildren<TextMeshProController>();
			TextMeshProController[] _backTmps = _backGroup.GetComponentsInChildren<TextMeshProController>();

			if(_fonts != null && _fonts.Length >0)
			{
				foreach(UIWidget _widght in _fonts)
				{
					_widght.enabled = value;
				}
			}
			
			if(_backs != null && _backs.Length >0)
			{
				foreach(UIWidget _widght in _backs)
				{
					_widght.enabled = !value;
				}
			}

			if(_fontTmps != null && _fontTmps.LongLength >0)
			{
				foreach(TextMeshProController _widght in _fontTmps)
				{
					_widght.IsOpen = value;
				}
			}

			if(_backTmps != null && _backTmps.LongLength >0)
			{
				foreach(TextMeshProController _widght in _backTmps)
				{
					_widght.IsOpen = !value;
				}
			}

		}
	}

}
