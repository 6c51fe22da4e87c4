/*
 * Base class for UI panels and widgets. Awake caches the transform, points every child UIAnchor at
 * the camera tagged UICamera, and then marks startup done, which isStartEnd reports. Most methods
 * are LeanTween helpers that animate position, scale, anchor offsets or label alpha from a
 * CurveInfo (transform, curve, time, delay). There are also helpers that toggle widgets, colliders
 * and text controllers under a root, and a toggle between Chinese and English.
 */
using UnityEngine;
using System.Diagnostics;
using System.Collections;
using Debug=UnityEngine.Debug;
public abstract class GameUIBase : GameBaseBehaviour
{
	private bool  _isStartEnd;
	/// <summary>
	/// _isOpen starts true; GameBasePanel sets it when it opens and clears it in Close, and
	/// InUIState overrides read it through isOpen.
	/// </summary>
	protected bool _isOpen = true;
	/// <summary>
	/// isExcPlaying is set by PlayException and only cleared 1.5 s later, when WaitToClose plays
	/// its second tween.
	/// </summary>
	private bool isExcPlaying = false;
	
	protected bool isStartEnd{
		get{return _isStartEnd;}
	}
	
	public bool isOpen{get{return _isOpen;}}

	protected virtual void Awake()
	{
		Instance();
	}
	protected virtual void Start()
	{
	}

	private void Instance()
	{
		if(_transform == null) 
			_transform = transform;
		FindUICameraInAnchor();
		_isStartEnd = true;
	}

	protected virtual void InUIState(){}

	#region play curve animation

	private Vector3 smallVect = new Vector3(0.001f,0.001f,0.001f);

	//from bottom to normal
	public void BottomFlyIn(CurveInfo _info)
	{
		CancelPlayCurve(_info.tranObj.gameObject);
		
		// Keeps the target Y, jumps to -700, then tweens back up, so the object slides in from
		// below.
		float tmpY = _info.tranObj.localPosition.y;
		_info.tranObj.localPosition = new Vector3(0,-700f,0);
		LeanTween.moveLocalY(_info.tranObj.gameObject,tmpY,_info.timeObj)
				.setDelay(_info.delayObj).setEase(LeanTweenType.easeInOutCirc);
	}

	/// <summary>
	/// Plays the curve by scale.
	/// </summary>
	/// <param name="_info">_info.</param>
	public  void PlayCurveByScale (CurveInfo _info)
	{
		CancelPlayCurve(_info.tranObj.gameObject);
	
		// The scale tween always starts from 0.001 and grows to 1; the curve in CurveInfo shapes
		// the motion.
		_info.tranObj.localScale = smallVect;
		LeanTween.scale(_info.tranObj.gameObject,
		                Vector3.one,_info.timeObj)
				 .setEase(_info.curveObj).setDelay(_info.delayObj);
	}

	protected void AimGroupAnimation(CurveInfo _info ,float b){

		// The Hashtable hands the transform to the update callback through setOnUpdateParam; this
		// helper does not cancel earlier tweens first.
		Hashtable colorHash = new Hashtable();
		colorHash.Add("tranObj",_info.tranObj);
		
		float a = _info.tranObj.GetComponent<UIWidget>().topAnchor.absolute;

		LeanTween.value(_info.tranObj.gameObject,new System.Action<float,object>(UpdateTopValue),a,a+b,_info.timeObj)
							.setOnUpdateParam(colorHash)
				 			.setEase(LeanTweenType.easeInOutCirc).setDelay(_info.delayObj);
	}

	/// <summary>
	/// faceSlidedown.
	/// </summary>
	/// <param name="_info">_info.</param>
	public void MoveAnimationByTop(CurveInfo _info){

		CancelPlayCurve(_info.tranObj.gameObject);
		
		Hashtable colorHash = new Hashtable();
		colorHash.Add("tranObj",_info.tranObj);
		
		float a = _info.tranObj.GetComponent<UIWidget>().topAnchor.absolute;

		// Lowers the top anchor offset by 450, so 100 becomes -350.
		LeanTween.value(_info.tranObj.gameObject,new System.Action<float,object>(UpdateTopValue),a,a-450f,_info.timeObj)
							.setOnUpdateParam(colorHash)
				 			.setEase(LeanTweenType.easeInOutCirc).setDelay(_info.delayObj);
	}

	protected void UpdateTopValue(float val, object hash)
	{
		Hashtable _hash = hash as Hashtable;
		Transform _tranObj =_hash["tranObj"] as Transform;
		// Anchor offsets are ints, so each tweened value is truncated before it is written.
		_tranObj.GetComponent<UIWidget>().topAnchor.absolute = (int)val;
	}

	public void MoveAnimationByLeft(CurveInfo _info){
		
		CancelPlayCurve(_info.tranObj.gameObject);
		
		Hashtable colorHash = new Hashtable();
		colorHash.Add("tranObj",_info.tranObj);
		
		float a = _info.tranObj.GetComponent<UIWidget>().leftAnchor.absolute;
		
		// Raises the left anchor offset by 940.
		LeanTween.value(_info.tranObj.gameObject,new System.Action<float,object>(UpdateLeftValue),a,a+940f,_info.timeObj)
				.setOnUpdateParam(colorHash)
				.setEase(LeanTweenType.easeInOutCirc).setDelay(_info.delayObj);
	}
	
	private void UpdateLeftValue(float val, object hash)
	{
		Hashtable _hash = hash as Hashtable;
		Transform _tranObj =_hash["tranObj"] as Transform;
		_tranObj.GetComponent<UIWidget>().leftAnchor.absolute = (int)val;
	}

	public void MoveAnimationByRight(CurveInfo _info){
		
		CancelPlayCurve(_info.tranObj.gameObject);
		
		Hashtable colorHash = new Hashtable();
		colorHash.Add("tranObj",_info.tranObj);
		
		float a = _info.tranObj.GetComponent<UIWidget>().rightAnchor.absolute;
		
		// Lowers the right anchor offset by 240.
		LeanTween.value(_info.tranObj.gameObject,new System.Action<float,object>(UpdateRightValue),a,a-240f,_info.timeObj)
				.setOnUpdateParam(colorHash)
				.setEase(LeanTweenType.easeInOutCirc).setDelay(_info.delayObj);
	}
	
	private void UpdateRightValue(float val, object hash)
	{
		Hashtable _hash = hash as Hashtable;
		Transform _tranObj =_hash["tranObj"] as Transform;
		_tranObj.GetComponent<UIWidget>().rightAnchor.absolute = (int)val;
	}

	/// <summary>
	/// Plays the curve loop.
	/// </summary>
	/// <param name="_info">_info.</param>
	public void PlayCurveLoop (CurveInfo _info)
	{
		CancelPlayCurve(_info.tranObj.gameObject);
		
		// Starts at scale 1 by 1.15 and ping-pongs forever, with Y moving toward 1 while X moves
		// toward 1.1, until the tweens are cancelled.
		_info.tranObj.localScale = new Vector3(1f,1.15f,1f);
		LeanTween.scaleY(_info.tranObj.gameObject,1f,_info.timeObj)
			.setEase(_info.curveObj).setDelay(_info.delayObj).setLoopPingPong();
		LeanTween.scaleX(_info.tranObj.gameObject,1.1f,_info.timeObj)
			.setEase(_info.curveObj).setDelay(_info.delayObj).setLoopPingPong();
	}

	public void PlayStarScore(CurveInfo _info)
	{
		CancelPlayCurve(_info.tranObj.gameObject);

		// Moves the label up to local Y 40, then OnStarYComplete fades its alpha from 1 to 0 over
		// 0.3 s after a 1 s delay.
		LeanTween.moveLocalY(_info.tranObj.gameObject,40f,_info.timeObj).setOnComplete(OnStarYComplete).setOnCompleteParam(_info.tranObj);
	}

	private void OnStarYComplete(object _obj)
	{
		Transform tmpTran = _obj as Transform;
		Hashtable labelHash = new Hashtable();
		labelHash.Add("tranObj",tmpTran);
		LeanTween.value(tmpTran.gameObject,new System.Action<float,object>(UpdateLabelColorValue),1,0,0.3f)
					.setOnUpdateParam(labelHash)
					.setDelay(1);
	}

	private void UpdateLabelColorValue(float val, object hash)
	{
		Hashtable _hash = hash as Hashtable;
		Transform _tranObj =_hash["tranObj"] as Transform;
		UILabel _label = _tranObj.GetComponent<UILabel>();

		_label.alpha = val;
		// When the fade reaches 0, the label is hidden and reset to full alpha at local zero so it
		// can be played again.
		if(val == 0)
		{
			_label.enabled = false;
			_label.alpha = 1;
			_label.transform.localPosition = Vector3.zero;
		}
	}

	public void PlayException(Transform _excTran){
		// A second call while one is running is ignored.
		if(isExcPlaying) return;
		isExcPlaying = true;
		// Enables everything under the transform, scales it in over 0.2 s with curve03, and after
		// 1.5 s plays a 0.3 s scale tween with curve04.
		WidgetEnable(_excTran.transform,true);
		CurveInfo tmpInfo = new CurveInfo();
		tmpInfo.tranObj = _excTran.transform;
		tmpInfo.curveObj = CurveLibrary.Instance.curve03;
		tmpInfo.timeObj = 0.2f;
		PlayCurveByScale(tmpInfo);
		WaitToClose(_excTran.transform);
	}
	void WaitToClose(Transform _excTran){
		ScheduledTaskManager.main.WaitFor(1.5f).Then(delegate {
			CurveInfo tmpInfo = new CurveInfo();
			tmpInfo.tranObj = _excTran;
			tmpInfo.curveObj = CurveLibrary.Instance.curve04;
			tmpInfo.timeObj = 0.3f;
			PlayCurveByScale(tmpInfo);
			isExcPlaying = false;
		});
	}

	#endregion

	public void CancelPlayCurve(GameObject _obj)
	{
		LeanTween.cancel(_obj);
	}
	
	public bool IsCurving(GameObject _obj)
	{
		return LeanTween.isTweening(_obj);
	}
	
	/// <summary>
	/// enable widget and openCollider
	/// </summary>
	/// <param name="parent">root object.</param>
	/// <param name="isShow">open or not.</param>
	public void WidgetEnable(Transform parent ,bool isShow)
	{
		// Sets enabled on every UIWidget and BoxCollider and IsOpen on every TextMeshProController
		// under parent, parent included; GetComponentsInChildren skips inactive objects.
		UIWidget[] widgets = parent.GetComponentsInChildren<UIWidget>();
		if(widgets != null  && widgets.Length > 0)
		{
			for(int i = 0 ;i < widgets.Length ;i ++)
			{
				widgets[i].enabled = isShow;
			}
		}
		
		BoxCollider[] boxes = parent.GetComponentsInChildren<BoxCollider>();
		
		if(boxes != null && boxes.Length > 0)
		{
			for(int i = 0;i< boxes.Length ;i ++)
			{
				boxes[i].enabled = isShow;
			}
		}
		
		TextMeshProController[] _tmpControllers = parent.GetComponentsInChildren<TextMeshProController>();
		
		if(_tmpControllers != null && _tmpControllers.Length > 0)
		{
			foreach(var _controller in _tmpControllers)
			{
				_controller.IsOpen = isShow;
			}
		}
		
	}
	
	public void OpenCollider(bool turnOn)
	{
		ColliderEnable(_transform ,turnOn);
	}

	/// <summary>
	/// Colliders the enable.
	/// </summary>
	/// <param name="rootObj">Root GameObject.</param>
	/// <param name="enable">Enable the collider when dispaly panel and disable when close it</param>
	protected void ColliderEnable(Transform rootObj,bool enable)
	{
		if(rootObj == null)
			return;
		
		// Covers every Collider type on active objects, not only BoxCollider.
		var temp = rootObj.GetComponentsInChildren<Collider>();
		
		foreach(var v in temp)
		{
			v.enabled = enable;
		}
		
	}
	
	private void FindUICameraInAnchor()
	{
		if(_transform == null) 
			_transform = transform;
		UIAnchor[] anchors = _transform.GetComponentsInChildren<UIAnchor>();
		foreach (var item in anchors) {
			// Each anchor is given the camera found on the object tagged UICamera.
			item.uiCamera = GameObject.FindGameObjectWithTag("UICamera").GetComponent<Camera>();			
		}
	}

	protected virtual void ChangeLanguageHandle(GameObject go)
	{
		
		// Only ZH switches to EN; any other current language switches to ZH. Then every
		// NGUILocalizeM2H found is asked to Localize so its text reloads.
		if(Language.CurrentLanguage() == LanguageCode.ZH)
		{
			Language.SwitchLanguage(LanguageCode.EN);
		}
		else
		{
			Language.SwitchLanguage(LanguageCode.ZH);
		}
		
		NGUILocalizeM2H[] _langHList = GameObjectUtil.FindObjectsByType<NGUILocalizeM2H>();
		foreach(NGUILocalizeM2H _langH in _langHList)
		{
			_langH.Localize();
		}
	}

}
