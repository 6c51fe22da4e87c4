/*
 * A map cloud that covers an area and carries a lock button. Setting locked to true shows the
 * cloud at once, while false fades its sprite alpha from 1 to 0 over 0.5 s and then deactivates
 * it. PlayUnLockAnimation drives the unlock: it shakes the button, swaps the lock sprite for the
 * unlocked one, then hides the button, clears locked and asks the UI to refresh the star label.
 * Both property setters rely on Awake having already found the child tween button and the UI item.
 */
using UnityEngine;

public class CloudLock : MonoBehaviour
{
    public string  area;
    public Transform _cloudTran;

    public tk2dSprite _lockSprite;
	public tk2dSprite _unLockSprite;

	private tk2dUIItem tk2dUIItem;
    private tk2dUITweenItem _cloudButton;

    private GameObject targetObj;

    private bool _showLock = false;

    private bool _locked = false;
    
    public bool showLock
    {
        get { return _showLock; }
        // Switches the button object, its tween component, the UI item and the item's BoxCollider
        // together, so a hidden lock also stops receiving clicks.
        set
        {
            _showLock = value;

            _cloudButton.gameObject.SetActive(value);
            _cloudButton.enabled = value;

            tk2dUIItem.enabled = value;
            tk2dUIItem.GetComponent<BoxCollider>().enabled = value;
        }
    }

    public bool locked
    {
        get { return _locked; }
        set
        {
            _locked = value;

            if (value)
            {
                _cloudTran.gameObject.SetActive(value);                
            }
            else
            {
                // UpdateValue receives the fading alpha; the deactivation below is scheduled for
                // the same 0.5 s, so the cloud turns off only once it is fully transparent.
                LeanTween.value(_cloudTran.gameObject, UpdateValue, 1f, 0, 0.5f).setDelay(0);

                ScheduledTaskManager.main.WaitFor(0.5f).Then(() =>
                {
                    _cloudTran.gameObject.SetActive(value);
                });
            }
        }
    }

	void Awake()
	{
        _cloudButton = this.transform.GetComponentInChildren<tk2dUITweenItem>();
		tk2dUIItem = this.transform.GetComponent<tk2dUIItem>();

		// If either sprite is missing, the initial sprite state is left as placed, and
		// PlayUnLockAnimation later returns without doing anything.
		if(_lockSprite == null || _unLockSprite == null)
		{
			return;
		}

		_lockSprite.gameObject.SetActive(true);
		_unLockSprite.gameObject.SetActive(false);
	}

	void Start () 
	{
		targetObj = this.transform.root.gameObject;
		// Start runs after Awake, so tk2dUIItem is already found; its click messages go to the
		// scene root object.
		tk2dUIItem.sendMessageTarget = targetObj;
	}

    void UpdateValue(float value)
    {
        _cloudTran.GetComponent<tk2dSprite>().color = new Color(1, 1, 1, value);
    }

	public void PlayUnLockAnimation()
    {
		if(_lockSprite == null || _unLockSprite == null)
		{
			return;
		}

        CurveInfo curveInfo = new CurveInfo();
                  curveInfo.tranObj = _cloudButton.transform;
                  curveInfo.timeObj = 0.1f;

        PlayCurveByRotate(curveInfo);
    }

	void Update()
	{

	}

    private void PlayCurveByRotate(CurveInfo _info)
    {
        CancelPlayCurve(_info.tranObj.gameObject);

        _lockSprite.gameObject.SetActive(true);
        _unLockSprite.gameObject.SetActive(false);

        // The button starts at +10 degrees and ping-pongs to -10 every 0.1 s, so it wobbles until
        // the cancel 0.5 s later.
        _info.tranObj.localEulerAngles = new Vector3(0, 0, 10);

        LeanTween.rotate(_info.tranObj.gameObject, new Vector3(0, 0, -10), _info.timeObj).setDelay(_info.delayObj).setLoopPingPong();

        // Timeline: 0.5 s of shaking, then the sprite swap; 0.4 s later (0.9 s in total) the
        // button hides and the 0.5 s cloud fade starts, so the cloud is gone at about 1.4 s.
        ScheduledTaskManager.main.WaitFor(0.5f).Then(() =>
        {
            CancelPlayCurve(_info.tranObj.gameObject);

            _info.tranObj.localEulerAngles = new Vector3(0, 0, 0);

            _lockSprite.gameObject.SetActive(false);
            _unLockSprite.gameObject.SetActive(true);

            ScheduledTaskManager.main.WaitFor(0.4f).Then(() =>
            {
                showLock = false;
                this.locked = false;

                NotifyUtil.SendNotifyToUI(UIMessageEnum.OnUpdateStarLabel);
            });

        });
    }

    /// <summary>
    /// Cancels every LeanTween on the object, so a new shake never stacks on one that is still
    /// running.
    /// </summary>
    private void CancelPlayCurve(GameObject _obj)
    {
        LeanTween.cancel(_obj);
    }
}
