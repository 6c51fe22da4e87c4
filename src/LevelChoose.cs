/*
 * Map button for a single level. SetLevel stores a PlayerLevelData, writes its id to the label,
 * applies its locked flag and shows its star count. StarEnable later hides those stars or restores
 * them from the stored data.
 */
using UnityEngine;

public class LevelChoose : MonoBehaviour
{
    public PlayerLevelData playerInfo;

    public tk2dUIItem tk2dUIItem;
    public tk2dUITweenItem _levelButton; 
    public tk2dSprite _spriteIn;
    public tk2dTextMesh _levelLabel;
    public StarShow    starShow;

    private GameObject targetObj;

    private bool _locked = false;

    private bool _showLock = false;

    private bool _passed = false;

    public bool locked
    {
        get { return _locked; }
        set 
        { 
            _locked = value;

            // locked and showLock write the same label visibility and tint (0.8 grey when on), so
            // whichever is set last decides the look; only locked also disables the button tween.
            if(value)
            {
                _levelLabel.gameObject.SetActive(false);
                _spriteIn.color = new Color(0.8f, 0.8f, 0.8f, 1);
            }
            else
            {
                _levelLabel.gameObject.SetActive(true);
                _spriteIn.color = new Color(1, 1, 1, 1);
            }

			_levelButton.enabled = !value;

        }
    }

    public bool showLock
    {
        get { return _showLock; }
        set
        {
            _showLock = value;

            if (value)
            {
                _levelLabel.gameObject.SetActive(false);
                _spriteIn.color = new Color(0.8f, 0.8f, 0.8f, 1);
            }
            else
            {
                _levelLabel.gameObject.SetActive(true);
                _spriteIn.color = new Color(1, 1, 1, 1);
            }
        }
    }

    public bool passed
    {
        get { return _passed; }
        set { _passed = value; }
    }

    void Awake()
    {        

    }

    void Start()
    {
        targetObj = this.transform.root.gameObject;
        
        tk2dUIItem.sendMessageTarget = targetObj;
    }

    public void SetLevel(PlayerLevelData data)
    {
        playerInfo = data;

        _levelLabel.text = data.id;

        this.locked = data.locked;

        starShow.UpdateStars(data.star);
    }

    public void StarEnable(bool isShow)
    {
        if (isShow)
        {
            // Reads playerInfo, which SetLevel normally stores; passing false shows zero stars and
            // leaves the stored count unchanged.
            starShow.UpdateStars(playerInfo.star);
        }
        else
        {
			starShow.UpdateStars(0);
        }
    }
}
