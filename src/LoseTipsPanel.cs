/*
 * Shows the level-failed dialog with the level number and score, and blocks tile movement while it
 * is open. Awake registers the two button handlers, so it must run before any click. Confirm
 * either spends five energy and reloads the current level, or, when energy is too low, hands off
 * to a use-item or buy panel. Cancel loads the UITest scene.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using TouchScript.Hit;
using TouchScript.Gestures;
using TouchScript.Layers;

public class LoseTipsPanel : GameBasePanel {

	public TextMeshProController _scoreLabel;
	public TextMeshProController _levelLabel;
	public Transform _sureButton;
	public Transform _cancelButton;

	//-------------------------------------
	protected override void Awake() {
		base.Awake();
		UIEventListener.Get(_sureButton.gameObject).onClick += SureHandle;
		UIEventListener.Get(_cancelButton.gameObject).onClick += CancelHandle;
	}

	public override void Open(WindowInfo info) {
		base.Open(info);
		SoundManager.PlaySFX(SoundManager.LoadFromGroup("Windows"));
		// Nothing in this class restores tile movement, because both buttons end by loading a
		// scene or by opening another panel.
		TileGameManager.Instance.gameStateEnum = GameStateEnum.CantMoveTiles;

		// info.id must be a numeric string; int.Parse throws on null or non-numeric text, which
		// stops Open before the labels are filled.
		_levelLabel.text = Language.Get("LevelInfoPanel.Label.LevelGrade",int.Parse(info.id));
		_scoreLabel.text = info.score.ToString();

		failureReasons(info.levelInfoData,info.winConditionData);
	}

	private void failureReasons(LevelInfoData _levelInfoData, WinConditionData _winConditionData){
	
	}

	//-------------------------------------
	// 关卡失败，继续生命
	//-------------------------------------
	private void SureHandle(GameObject go) {
		
		SoundManager.PlaySFX(SoundManager.LoadFromGroup("Button"));

		// A retry costs five energy, so a count of 4 or less can't pay for it. For example, 4 goes
		// to the item flow, while 5 is reduced to 0 and the level reloads.
		if (GameManager.Instance().EnergySystem.GetCurrentEnergyCount() <= 4) {
			
			WindowInfo _info = new WindowInfo();
			_info.shopTypeEnum = ShopTypeEnum.Item;
			_info.parentPanel = UIPanelEnum.LoseTipsPanel;
			
			// FiveMoreLife is tried before TwityNineMoreLife. If the player owns neither, the buy
			// panel is offered for FiveMoreLife. parentPanel tells the next panel which panel
			// opened it.
			if (GameManager.Instance().ItemSystem.HasItem(ItemType.FiveMoreLife)) {
				_info.itemType = ItemType.FiveMoreLife;
				PanelController.DisplayPanel(UIPanelEnum.SureUsePanel,_info);
			} else if (GameManager.Instance().ItemSystem.HasItem(ItemType.TwityNineMoreLife)) {
				_info.itemType = ItemType.TwityNineMoreLife;
				PanelController.DisplayPanel(UIPanelEnum.SureUsePanel,_info);
			} else {
				_info.itemType = ItemType.FiveMoreLife;
				PanelController.DisplayPanel(UIPanelEnum.SureBuyPanel,_info);
			}

		} else {
			
			GameManager.Instance().EnergySystem.RemoveEnergy(5);
			
			// The refill countdown is started only if none is running, so an ongoing countdown
			// keeps its start time. The start time is cut to whole seconds, saved under "LastTime"
			// for the account, and sent to the server as energy_time.
			if(!GameManager.Instance().EnergySystem.inCountingDownEnergy){
				int _currentTime = (int)Math.Truncate(DateUtil.GetTimeStamp());
				EasySaveManager.SaveInt(_currentTime, ConnectionManager.Instance.Account, FileEnum.PlayerInfo.ToString(),"LastTime");
				GameManager.Instance().EnergySystem.CountDownEnergy();
				Dictionary<string,string> _dic = new Dictionary<string, string>();
				_dic.Add("energy_time",_currentTime.ToString());
				ConnectionManager.Instance.SentEnergyTimeRequest(_dic);
				
			}
			
			// Items chosen for the failed attempt are dropped before the level scene is rebuilt
			// from its id; for example, id 12 loads "Lv_12".
			TileGameManager.Instance.itemDataList.Clear();
			Loader.LoadScene("Lv_" + TileGameManager.Instance.currentID);
			
		}
	}

	//-------------------------------------
	// 回地图
	//-------------------------------------
	private void CancelHandle(GameObject go) {
		SoundManager.PlaySFX(SoundManager.LoadFromGroup("Button"));
		Loader.LoadScene("UITest");
	}

	public override void Close() {
		base.Close();
	}
	//-------------------------------------
}
