using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Sends a message by method name, as SendMessage does: to the UI (every active object under the
/// panel controllers' roots), to the hamster ("Marty") or to the enemy ("Evilness" or "Dog").
/// Objects without such a method ignore it.
/// </summary>
public static class NotifyUtil
{
	private static readonly string[] enemyNames = { "Evilness", "Dog" };

	public static void SendNotifyToUI(UIMessageEnum message, object param = null)
	{
		List<GameObject> roots = new List<GameObject>();
		foreach (PanelController controller in GameObjectUtil.FindObjectsByType<PanelController>())
		{
			AddRoot(roots, controller.transform);
			if (controller.panelParent != null)
			{
				AddRoot(roots, controller.panelParent);
			}
		}
		foreach (GameObject root in roots)
		{
			root.BroadcastMessage(message.ToString(), param, SendMessageOptions.DontRequireReceiver);
		}
	}

	public static void SendNotifyToHamster(string method, object param)
	{
		Send("Marty", method, param);
	}

	public static void SendNotifyToEnemy(string method, object param)
	{
		foreach (string name in enemyNames)
		{
			Send(name, method, param);
		}
	}

	private static void AddRoot(List<GameObject> roots, Transform tran)
	{
		GameObject root = tran.root.gameObject;
		if (!roots.Contains(root))
		{
			roots.Add(root);
		}
	}

	private static void Send(string objectName, string method, object param)
	{
		GameObject target = GameObject.Find(objectName);
		if (target != null)
		{
			target.SendMessage(method, param, SendMessageOptions.DontRequireReceiver);
		}
	}
}
