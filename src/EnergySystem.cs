/*
 * Wraps one EnergySpace, forwards its calls and drives its regeneration. Update adds up frame time
 * and calls CountDownToAddEnergy each time the total passes another whole second, while
 * CountDownEnergy turns that polling on or off depending on whether energy is full.
 */
using UnityEngine;
using System;

public class EnergySystem
{
	public bool inCountingDownEnergy;
	
	private float deltaTime;
	int countTime;
	
	private EnergySpace _energySpace;
	
	
	public EnergySystem()
	{
		_energySpace = new EnergySpace();
	}
	
	
	public void DeserializeEnergy()
	{
		_energySpace.Deserialize();
	}
	
	public void AddEnergy(int count = 1)
	{
		_energySpace.AddEnergy(count);
	}

	public void RemoveEnergy(int count = 1)
	{
		_energySpace.RemoveEnergy(count);
	}
	
	
	public int GetCurrentEnergyCount()
	{
		return _energySpace.GetCurrentEnergyCount();
	}
	
	public bool IsEnergySpaceFull()
	{
		return _energySpace.IsEnergySpaceFull();
	}
	
	public void AddEnergySpaceSize(int count = 1)
	{
		_energySpace.AddEnergySpaceSize(count);
	}
	
	public void SetLastTime(int time)
	{
		_energySpace.SetLastTime(time);
	}
	
	
	public void InitNewEnergy()
	{
		_energySpace.InitNewEnergy();
	}
	
	
	
	public void CountDownEnergy()
	{
		if(!IsEnergySpaceFull())
		{
			// Re-syncs the in-memory timestamp with the saved one before polling resumes.
			SetLastTime(EasySaveManager.LoadInt(ConnectionManager.Instance.Account, FileEnum.PlayerInfo.ToString(), "LastTime"));
			inCountingDownEnergy = true;
		}else
		{
			inCountingDownEnergy = false;
			// Clears the accumulated time so the next countdown starts counting from zero.
			ResetCountDown();
		}
	}
	
	public void Update()
	{
		if(!IsEnergySpaceFull() && inCountingDownEnergy)
		{
			deltaTime += Time.deltaTime;
			// E.g. deltaTime 2.7 truncates to 2. A call happens only when this differs from the
			// last whole second seen, so other frames within the same second are skipped.
			int intCount = (int) Math.Truncate(deltaTime);
			
			if(countTime  != intCount)
			{
				countTime = intCount;
				CountDownToAddEnergy();
			}
		}
			
	}
	
	public void CountDownToAddEnergy()
	{
		_energySpace.CountDownToAddEnergy();
	}
	
	public void ResetCountDown()
	{
		deltaTime = 0;
		countTime = 0;
	}
	
}
