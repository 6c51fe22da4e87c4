/*
 * Tracks a capped energy count and the timestamp regeneration is measured from, and saves both per
 * account through EasySaveManager while sending changes to the server through ConnectionManager.
 * Deserialize loads the saved values or seeds them. InitNewEnergy then credits the whole intervals
 * that passed since the saved timestamp. After that, CountDownToAddEnergy is polled once per
 * elapsed second by EnergySystem and adds one energy each time a full interval passes. Most writes
 * happen only when the account string is non-empty, but CheckEnerySpace and InitNewEnergy also
 * save without that check.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class EnergySpace
{
	/// <summary>
	/// Capacity; the count is clamped down to it after every load or add.
	/// </summary>
	int _size;
	
	int _currentEnergy;
	
	int _lastTime;
	/// <summary>
	/// Regeneration interval, in the same units as DateUtil.GetTimeStamp, between one energy and
	/// the next.
	/// </summary>
	int second = 300;
	
	public EnergySpace()
	{
		 _size = 29;
	}
	
	/// <summary>
	/// Loads a saved count without sending it to the server. A count of zero or less leaves the
	/// current value untouched, and a count above _size is clamped, e.g. 40 with size 29 stores 29.
	/// </summary>
	void InitEnergySpace(int count)
	{
		if(count<=0)
			return;
		
		_currentEnergy = count;
		if(IsEnergySpaceFull())
		{
			_currentEnergy = _size;
		}
		
			if(ConnectionManager.Instance.Account != string.Empty)
			{
				EasySaveManager.SaveInt(_currentEnergy, ConnectionManager.Instance.Account, FileEnum.PlayerInfo.ToString(), "Energy");
			}
	}
	
	
	public void AddEnergy(int count = 1)
	{
		if(count<=0)
			return;
		
		_currentEnergy += count;
		// Clamp after adding, e.g. 27 + 5 with size 29 stores 29.
		if(IsEnergySpaceFull())
		{
			_currentEnergy = _size;
		}
		
			if(ConnectionManager.Instance.Account != string.Empty)
			{
				EasySaveManager.SaveInt(_currentEnergy, ConnectionManager.Instance.Account, FileEnum.PlayerInfo.ToString(), "Energy");
			
				Dictionary<string, string > dic = new Dictionary<string, string>();
				dic.Add("energy",_currentEnergy.ToString());
				ConnectionManager.Instance.SentEnergyRequest(dic);
			}
	}
	
	public void RemoveEnergy(int count = 1)
	{
		if(count<=0)
			return;
		
		_currentEnergy -= count;
		// Floors at zero, so removing 3 from 1 stores 0.
		if(_currentEnergy < 0 )
		{
			_currentEnergy = 0;
		}
		
			if(ConnectionManager.Instance.Account != string.Empty)
			{
			EasySaveManager.SaveInt(_currentEnergy, ConnectionManager.Instance.Account, FileEnum.PlayerInfo.ToString(), "Energy");
			
				Dictionary<string, string > dic = new Dictionary<string, string>();
					dic.Add("energy",_currentEnergy.ToString());
			ConnectionManager.Instance.SentEnergyRequest(dic);
			}
	}
	
	public void AddEnergySpaceSize(int count = 1)
	{
		_size += count;
	}
	
	public int GetCurrentEnergyCount()
	{
		return _currentEnergy;
	}
	
	public bool IsEnergySpaceFull()
	{
		return _currentEnergy >= _size;
	}
	
	public void SetLastTime(int time)
	{
		_lastTime = time;
	}
	
	/// <summary>
	/// Elapsed time is measured from _lastTime, and the label shows second minus elapsed, e.g.
	/// _lastTime 1000, now 1120 and second 300 show 180 remaining.
	/// </summary>
	public void CountDownToAddEnergy()
	{
		int index = (int) Math.Truncate(DateUtil.GetTimeStamp());
		
		if(Application.loadedLevelName == "UITest")
			NotifyUtil.SendNotifyToUI(UIMessageEnum.OnUpdateTimeToResumeLabel,DateUtil.FormatTime(second - (index - _lastTime) ));
		
		if(index - _lastTime >= second)
		{
			AddEnergy();
			
			if(Application.loadedLevelName == "UITest")
				NotifyUtil.SendNotifyToUI(UIMessageEnum.OnUpdateLivesLabel);
			
			if(ConnectionManager.Instance.Account != string.Empty)
			{
			Dictionary<string, string > dic = new Dictionary<string, string>();
			// The next interval starts from the end of the one just used, not from now, so any
			// overshoot carries into the next interval.
			dic.Add("energy_time",( _lastTime + second).ToString());
			ConnectionManager.Instance.SentEnergyTimeRequest(dic);
			
			EasySaveManager.SaveInt(_lastTime + second, ConnectionManager.Instance.Account, FileEnum.PlayerInfo.ToString(), "LastTime");
			
			// Must follow the save above: CountDownEnergy reloads _lastTime from the saved
			// LastTime, which is how _lastTime advances on this path. It also stops the countdown
			// if energy is now full.
			GameManager.Instance().EnergySystem.CountDownEnergy();
			}
			else
			{
				// Without an account nothing is saved, so _lastTime is advanced in memory instead.
				_lastTime += second;
			}
		}
	}

	public void Serialize()
	{
	}
	
	public void Deserialize()
	{
		CheckEnerySpace();
	}
	
	
	private void CheckEnerySpace()
	{
		if(EasySaveManager.IsInfoExist( ConnectionManager.Instance.Account, FileEnum.PlayerInfo.ToString(), "Energy"))
		{
			InitEnergySpace(EasySaveManager.LoadInt(ConnectionManager.Instance.Account, FileEnum.PlayerInfo.ToString(), "Energy"));
		}else
		{
			// Seeds an account with no saved energy with the same value as the initial capacity.
			int value = 29;   
			EasySaveManager.SaveInt(value, ConnectionManager.Instance.Account, FileEnum.PlayerInfo.ToString(), "Energy");
			InitEnergySpace(value);
		}
		
		
		if(EasySaveManager.IsInfoExist( ConnectionManager.Instance.Account, FileEnum.PlayerInfo.ToString(), "LastTime"))
		{
			_lastTime = EasySaveManager.LoadInt(ConnectionManager.Instance.Account, FileEnum.PlayerInfo.ToString(), "LastTime");
		}else
		{
			// With no saved timestamp, the countdown starts from now, and that value is saved and
			// sent.
			_lastTime = (int) Math.Truncate(DateUtil.GetTimeStamp());
			EasySaveManager.SaveInt(_lastTime, ConnectionManager.Instance.Account, FileEnum.PlayerInfo.ToString(), "LastTime");
			Dictionary<string, string > dic = new Dictionary<string, string>();
			dic.Add("energy_time",_lastTime.ToString());
			ConnectionManager.Instance.SentEnergyTimeRequest(dic);
		}
	}
	
	/// <summary>
	/// Credits regeneration for time elapsed since _lastTime, where num is the number of whole
	/// intervals. E.g. _lastTime 1000, now 1700 and second 300 give num 2, which adds 2 energy and
	/// moves _lastTime to 1600, so the remaining 100 still counts toward the next one. Does nothing
	/// when energy is already full.
	/// </summary>
	public void InitNewEnergy()
	{
		if(!IsEnergySpaceFull())
		{
			int time = (int) Math.Truncate(DateUtil.GetTimeStamp());
			if(time >= _lastTime)
			{
				int num = (time - _lastTime)/second ;
						if( num > 0)
						{
							AddEnergy(num);
							_lastTime = _lastTime + num*second;
							EasySaveManager.SaveInt(_lastTime, ConnectionManager.Instance.Account, FileEnum.PlayerInfo.ToString(), "LastTime");
							
							Dictionary<string, string > dic = new Dictionary<string, string>();
							dic.Add("energy_time",_lastTime.ToString());
							ConnectionManager.Instance.SentEnergyTimeRequest(dic);
						}
						
				
						// Per-second polling resumes only if the catch-up did not fill the bar.
						if(!IsEnergySpaceFull())
						{
							GameManager.Instance().EnergySystem.CountDownEnergy();
						}
						
			}else
			{
				
					// A clock earlier than _lastTime credits nothing but still restarts the
					// countdown.
					Debug.Log("you had changed the local time!" + time + " " + _lastTime);
				GameManager.Instance().EnergySystem.CountDownEnergy();
			}
		}
	}

}
