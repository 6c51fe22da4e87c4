/*
 * Shows a collection target as a sprite and a count label. When the current level ID is "006", the
 * sprite uses the "Drop" variant at a fixed 78 by 120 size, which SetSize then leaves unchanged.
 */
using UnityEngine;
public class CollectComponent : GameBaseComponent {
	public ItemTypeEnum typeEnum;
	public UISprite _collSprite;
	public TextMeshProController _collLabel;
	private int _collCount;
	protected override void Awake ()
	{
		base.Awake ();
	}
	public void UpdateSprite(ItemTypeEnum type)
	{
		if(type==ItemTypeEnum.NULL) return;
		typeEnum  = type;
		if(TileGameManager.Instance.currentID == "006")
		{
			_collSprite.spriteName = type.ToString()+"Drop";
			_collSprite.height = 120;
			_collSprite.width = 78;
		}
		else
		{
			_collSprite.spriteName = type.ToString();
		}
	}

	/// <summary>
	/// the sprite th to collect
	/// </summary>
	/// <param name="size">Size.</param>
	public void SetSize(int size)
	{
		if(TileGameManager.Instance.currentID == "006") return;
		_collSprite.height = size;
		_collSprite.width = size;
	}

	public void SetSpriteDepth(int a)
	{
		_collSprite.depth =a;
	}

	public void SetCount(int count)
	{
		if(count < 0) return;
		_collLabel.text = count.ToString();
		_collCount = count;
	}

	public void LabelEnabled(bool enabled)
	{
		_collLabel.enabled = enabled;
	}

	public void UpdateCount(int count)
	{
		if(count <= 0 || _collCount <= 0) return;

		// The label shows the target from SetCount minus count, floored at 0, and _collCount is
		// left unchanged: a target of 5 with 7 collected shows 0.
		count = _collCount - count;
		if(count <= 0) count = 0;
		_collLabel.text = count.ToString();
	}
}
