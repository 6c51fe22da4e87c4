/*
 * Base for managers that need the game config manager, which is looked up on first request and
 * then cached.
 */
using System.Security.AccessControl;
using UnityEngine;

public class ManagerBase
{
    protected GameConfigManager currentGameConfigManager;
    public ManagerBase()
    {

    }
    protected GameConfigManager GetGameConfigManager()
    {
        if (currentGameConfigManager == null)
        {
            // In play mode the singleton is used; outside play mode the scene is searched for one
            // instead.
            if (Application.isPlaying)
            {
                currentGameConfigManager = GameConfigManager.Instance;
            }
            else
            {
                currentGameConfigManager = GameObjectUtil.FindObjectByType<GameConfigManager>() as GameConfigManager;
            }
        }
        
        return currentGameConfigManager;
    }

    
}
