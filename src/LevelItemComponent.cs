/*
 * Drives a UI slot for one item: icon, count badge or add sprite, check mark and forbid overlay.
 * Awake hides all of these and disables the collider. UpdateComponent then reads the type's count
 * from ItemSystem and loads the icon, which turns clicking back on. CheckItem changes only the
 * displayed number, not ItemCount.
 */
using UnityEngine;

public class LevelItemComponent : GameBaseComponent {
	public  int id;
	public ItemType itemType;
	public  TextMeshProController _countLabel;
    public UISprite _countSprite;
    public UISprite _addSprite;
    public UISprite _checkSprite;
    public UITexture _itemTexture;
    public UISprite forbit;
	
	private int _itemCount;

    /// <summary>
    /// A count of 0 or less hides the number, badge and check mark and shows the add sprite; a
    /// positive count shows the number. A positive count doesn't re-enable the check sprite.
    /// </summary>
    public int ItemCount
    {
        get
        {
            return _itemCount;
        }
        set
        {
            _itemCount = value;
            if (value <= 0)
            {
                _countLabel.IsOpen = false;
                _countSprite.enabled = false;
                if (_checkSprite != null)
                {
                    _checkSprite.enabled = false;
                }
                    
                _addSprite.enabled = true;
            }
            else
            {
                _countLabel.text = value.ToString();
                _countLabel.IsOpen = true;
                _countSprite.enabled = true;
                _addSprite.enabled = false;
            }
        }
    }
	protected override void Awake(){
		base.Awake ();
		if(_checkSprite != null){
			_checkSprite.enabled = false;
		}
        InitItem();
	}
    void OnEnable()
    {
        // Hides the label one frame after enabling, then reopens it when the count is positive and
        // refreshes it 0.25 seconds later so it redraws even when the count has not changed.
        ScheduledTaskManager.main.WaitForFrame(0).Then(() =>
        {
            _countLabel.IsOpen = false;
            ScheduledTaskManager.main.WaitFor(0.25f).Then(() =>
            {
                _countLabel.IsOpen = _itemCount > 0;
                _countLabel.Refresh();
                // Refresh result is wrong after screen roate
                // Due to no change count, need to wait count chage, use other property resolve it
            });
        });
    }
	
	/// <summary>
	/// Returns early when the label text is empty; otherwise the text must parse as an int.
	/// Checking lowers the shown number and unchecking raises it, e.g. "3" becomes "2" and then "3"
	/// again, while _itemCount stays the same.
	/// </summary>
	public void CheckItem(bool isCheck){
        if (_countLabel.text == string.Empty)
        {
            return;
        }
		if(_checkSprite != null){
			_checkSprite.enabled = isCheck;
		}
		if(isCheck){
			_countLabel.text = (int.Parse(_countLabel.text) - 1).ToString();
		}else{
			_countLabel.text = (int.Parse(_countLabel.text) + 1).ToString();
		}
	}

    /// <summary>
    /// A null icon leaves the slot hidden and unclickable; a real icon shows it and enables the
    /// collider if there is one.
    /// </summary>
    public void UpdateTexture(Texture2D icon)
    {
        if (icon == null)
        {
            return;
        }

        _itemTexture.enabled = true;
        _itemTexture.mainTexture = icon;
        if(_transform.collider != null){
            _transform.collider.enabled = true;
        }
    }
    #region Public
    public void UpdateComponent(ItemProperty _item)
    {
        id = _item.id;
        itemType = _item.type;
        ItemCount = GameManager.Instance().ItemSystem.GetItemCount(itemType);
        UpdateTexture(ConfigContext.Instance.GetTexture2D(_item.texture));
    }
    /// <summary>
    /// The overlay and clicking are always opposite: when the forbid overlay shows, the collider is
    /// off.
    /// </summary>
    public void SetComponentForbit(bool isActive)
    {
        forbit.enabled = isActive;
        _transform.collider.enabled = !isActive;
    }
    #endregion
    #region Private
    /// <summary>
    /// Every reference is null-checked here, so Awake works even when some sprites aren't assigned.
    /// </summary>
    private void InitItem()
    {
        if (_transform.collider != null)
        {
            _transform.collider.enabled = false;
        }
        if (_itemTexture != null)
        {
            _itemTexture.enabled = false;
        }
        if (_countLabel != null)
        {
            _countLabel.IsOpen = false;
        }
        if (_addSprite != null)
        {
            _addSprite.enabled = false;
        }
        if (_countSprite != null)
        {
            _countSprite.enabled = false;
        }
    }
    #endregion
}
