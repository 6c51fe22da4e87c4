/*
 * Animates a health bar's fill amount one change at a time. The public AddStateObj records the
 * maximum blood and either starts a LeanTween on the BloodSprite's UISprite or, while one is
 * running, appends the change to addList. Each tween's completion callback clears isPlaying and
 * replays the oldest queued change, so isPlaying and addList together serialize the changes.
 * Pop-up labels are spawned from the pool and tracked in stateLabelObj, and Clear returns them on
 * Start.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LabelUpTool : MonoBehaviour
{
	private List<UILabel> stateLabelObj = new List<UILabel>();
	
	public AnimationCurve scaleCurve;
	public AnimationCurve alphaCurve;
	public AnimationCurve moveCurve;
	private float scaleTime = 0.2f;
	private float moveTime = 0.15f;
	
	private int wiggetDepth = 25;
	
	private List<float> addList=new List<float>();
	
	private UISprite hpBGSprite;
	private float bloodCount;
	private bool isPlaying;
	private Transform parentPanel;
	public float _moveSpeed=80;
	
	private enum StateObjEnum{
		None,
		LabelObj,
		SpriteObj,
	}
	
	void Awake()
	{
		// FindChild searches only direct children; this transform is the parent handed through
		// AddStateObj.
		parentPanel = this.transform.FindChild("LabelParent");
		// Requires a BloodSprite somewhere under this object; if none is found, the chained
		// GetComponent call throws.
		this.hpBGSprite = this.transform.GetComponentInChildren<BloodSprite>().GetComponent<UISprite>();
	}
	
	void Start () {
		Clear();
		ClearInfo();
	}

	public void AddStateObj(float stateValue, float _bloodCount) {
		// bloodCount is overwritten even when the change is only queued, so a queued change is
		// later divided by whatever bloodCount is current when it plays.
		bloodCount=_bloodCount;
		AddStateObj(StateObjEnum.LabelObj, stateValue, parentPanel);
	}
	
	private void AddStateObj(StateObjEnum stateObjEnum, float stateValue, Transform parentTrans){
		if(stateObjEnum == StateObjEnum.None) {
			return;
		}
		if(!isPlaying){
			isPlaying=true;
			UpdateBloodValue(stateValue);
		}else{
			addList.Add(stateValue);
		}
	}
	
	///更新blood数值
	private void UpdateBloodValue(float value){
		// A zero change starts no tween and moves straight on to the next queued change.
		if(value==0){
			UpdateBloodComplete();
			return;
		}
		if(hpBGSprite!=null){
			float currentValue=hpBGSprite.fillAmount;
			// Example: fill 0.8, value -30, bloodCount 100 gives target 0.5 after clamping to
			// 0..1, and the tween lasts |-30/80| = 0.375 s.
			float targetValue=currentValue+value/bloodCount;
			if(targetValue>1) targetValue=1;
			if(targetValue<0) targetValue=0;
			LeanTween.value(hpBGSprite.gameObject, UpdateBloodSprite, currentValue, targetValue, Mathf.Abs(value/_moveSpeed)).setOnComplete(UpdateBloodComplete);
		}else{
			Debug.LogError("null Hp Sprite!");
			// Clearing the flag lets the next AddStateObj try again instead of queueing forever.
			isPlaying=false;
		}
	}
	
	private void UpdateBloodSprite(float currentValue){
		hpBGSprite.fillAmount=currentValue;
	}
	
	private void UpdateBloodComplete(){
		isPlaying=false;
		if(addList!=null && addList.Count>0){
			// Changes are replayed oldest first.
			float nextValue=addList[0];
			addList.RemoveAt(0);
			AddStateObj(StateObjEnum.LabelObj, nextValue, parentPanel);
		}			
	}
	
	private IEnumerator PlayCurve(Transform tranObj, StateObjEnum _stateObjEnum)
	{
		if(_stateObjEnum == StateObjEnum.None) {
			yield break;
		}
		float scaTime = 0.0f;
		// The loop runs until the elapsed time passes scaleTime, so the last sample may overshoot
		// it by one frame's delta.
		while(scaTime <= scaleTime){
			scaTime += Time.deltaTime;
			tranObj.localScale = new Vector3(scaleCurve.Evaluate(scaTime), scaleCurve.Evaluate(scaTime), 0);
			yield return null;
		}
		yield return new WaitForSeconds(0.4f);

		UILabel labelTmp = null;
		if(_stateObjEnum == StateObjEnum.LabelObj)
			labelTmp = tranObj.GetComponent<UILabel>();
		
		float tmpValue = 0.0f;
		while(tmpValue <= moveTime){
			tmpValue += Time.deltaTime;
			if(_stateObjEnum == StateObjEnum.LabelObj)
				labelTmp.alpha = alphaCurve.Evaluate(tmpValue);
			// The move curve's output is scaled by 100 to give the local y offset.
			tranObj.localPosition = new Vector3(0, moveCurve.Evaluate(tmpValue) * 100, 0);
			yield return null;
		}
			
		// After returning the label to the pool, the queue is drained the same way as in
		// UpdateBloodComplete.
		ObjectPoolManager.Unspawn(tranObj);
		isPlaying=false;
		if(addList!=null && addList.Count>0){
			float nextValue=addList[0];
			addList.RemoveAt(0);
			AddStateObj(StateObjEnum.LabelObj, nextValue, parentPanel);
		}
	}
	
	private UILabel SpawnNewLabel(string stateString, Transform parentTrans)
	{
		Transform newLabel = AssetLibrary.Instance.GetValueUpLabelPrefab();		
		UILabel tmp = (UILabel)ObjectPoolManager.Spawn(newLabel).GetComponent<UILabel>();
		tmp.transform.parent = parentTrans;

		//初始化
		tmp.alpha = alphaCurve.Evaluate(0);
		tmp.transform.localPosition = new Vector3(0, moveCurve.Evaluate(0), 0);
		// The initial scale is taken from moveCurve at time 0, not from scaleCurve.
		tmp.transform.localScale = new Vector3(moveCurve.Evaluate(0), moveCurve.Evaluate(0), 0);
		
		// Names run Label1, Label2 and so on from the tracked count.
		tmp.name = "Label" + (stateLabelObj.Count + 1);
		tmp.text = stateString;
		tmp.enabled = true;
		tmp.depth = wiggetDepth;
		stateLabelObj.Add(tmp);
		return tmp;
	}

	private void Clear() {
		// Coroutines are stopped first so that no PlayCurve keeps moving a label after it has gone
		// back to the pool.
		StopAllCoroutines();
		
		for(int i = 0; i < stateLabelObj.Count; i++)
		{
			ObjectPoolManager.Unspawn(stateLabelObj[i].transform);
		}
		stateLabelObj.Clear();
	}
	
	public void ClearInfo(){
		// Resets the bar to full.
		hpBGSprite.fillAmount=1;
	}
}
