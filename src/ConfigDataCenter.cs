using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ConfigDataCenter
{
    public static ConfigDataCenter GetInstance() => throw new System.NotImplementedException();
    public void CreatePlayerDataFromTemplate() => throw new System.NotImplementedException();
    public GameConfigData GetConfigDataByRemoteInfo(string remoteInfo) => throw new System.NotImplementedException();
    public GameConfigData GetCurrentLocalGameConfigData() => throw new System.NotImplementedException();
    public string GetCurrentLocalConfigInfo() => throw new System.NotImplementedException();
}
