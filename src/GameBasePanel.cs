using UnityEngine;
using System.Collections;

[RequireComponent(typeof(UIPanel))]
public class GameBasePanel:GameUIBase 
{

	public UIPanel[] uiPanels;
	/// <summary>
	/// Depth given to the first panel by the last SetPanelDepth call; each later panel sits one
	/// step above it.
	/// </summary>
	private int baseDepth;

	protected override void Awake ()
	{
		base.Awake ();
		// An empty inspector list falls back to every UIPanel below this object, found once here
		// in Awake.
		if(uiPanels==null||uiPanels.Length<1)
			uiPanels=GetComponentsInChildren<UIPanel>();
	}
	private IEnumerator _opening;
	//make sure it opens after controller finsih the instance
	public void DelayOpen(WindowInfo info,int depth){
		// Stops only an earlier open still waiting, so only the latest info and depth get applied;
		// the panel's other coroutines (MapPanel's daily-reward wait) keep running.
		if(_opening != null) StopCoroutine(_opening);
		// Coroutines cannot start on an inactive object, so an inactive panel is never opened this
		// way.
		if(gameObject.activeSelf)
			StartCoroutine(_opening = OpenInspector(info,depth));
	}
	public void SetPanelDepth(int depth)
	{
		baseDepth = depth;
		for (int i = 0; i < uiPanels.Length; ++i)
		{
			// Panels stack upward from the base, so depth 10 with three panels gives depths 10, 11
			// and 12.
			uiPanels[i].depth = depth + i;
		}
	}
	IEnumerator OpenInspector(WindowInfo info,int depth){
		while(!isStartEnd){
			yield return null;
		}
		_isOpen=true;
		Open(info);
		SetPanelDepth(depth);
	}
	public virtual void Open(WindowInfo info){}
	public virtual void Close()
	{
		// Closing also drops the panels to -1 and upward before hiding them.
		SetPanelDepth(-1);
		this._isOpen=false;
		InUIState();
	}
	/// <summary>
	/// Lets tiles move again, unless another panel that locked them (the shop, a purchase, the coin tips, a continue
	/// offer or an end screen) is still open.
	/// </summary>
	protected void FreeTiles()
	{
		foreach (UIPanelEnum locker in new[] { UIPanelEnum.ShopPanel, UIPanelEnum.SureBuyPanel, UIPanelEnum.TipsforBuyCoinPanel,
			UIPanelEnum.FailureReasonPanel, UIPanelEnum.LoseTipsPanel, UIPanelEnum.WinTipsPanel })
			if (PanelController.HasPanelOpened(locker)) return;
		TileGameManager.Instance.gameStateEnum = GameStateEnum.None;
	}
	public virtual void Clear(){}
	public virtual void Hide()
	{
		GameObjectUtil.ActiveChildren(gameObject,false);
	}
	public virtual void Show()
	{
	}
	protected override void InUIState ()
	{
		if(!isOpen)
			Hide();
	}

}
