using UnityEngine;

/// <summary>
/// Helpers for loading, creating and finding scene objects.
/// </summary>
public static class GameObjectUtil
{
	/// <summary>
	/// Loads a prefab from Resources; null when there is none.
	/// </summary>
	public static Transform LoadGameObject(string resourcePath)
	{
		GameObject go = Resources.Load(resourcePath, typeof(GameObject)) as GameObject;
		if (go == null)
		{
			Debug.LogError("GameObject not found in Resources: " + resourcePath);
			return null;
		}
		return go.transform;
	}

	public static Transform InstantiateObject(Transform prefab)
	{
		return (Transform)Object.Instantiate(prefab);
	}

	/// <summary>
	/// Creates the copy under parent at the parent's origin, and puts it and all its children on
	/// the layer.
	/// </summary>
	public static Transform InstantiateObject(Transform prefab, Transform parent, LayerMaskEnum layer)
	{
		Transform obj = InstantiateObject(prefab);
		obj.parent = parent;
		obj.localPosition = Vector3.zero;
		obj.localRotation = Quaternion.identity;
		obj.localScale = Vector3.one;
		SetLayer(obj, LayerMask.NameToLayer(layer.ToString()));
		return obj;
	}

	public static T FindObjectByType<T>() where T : Object
	{
		return (T)Object.FindObjectOfType(typeof(T));
	}

	public static T[] FindObjectsByType<T>() where T : Object
	{
		Object[] objs = Object.FindObjectsOfType(typeof(T));
		T[] result = new T[objs.Length];
		for (int i = 0; i < objs.Length; i++)
		{
			result[i] = (T)objs[i];
		}
		return result;
	}

	/// <summary>
	/// Null when no active object has the tag.
	/// </summary>
	public static Transform FindTransformWithTag(GameTagEnum tag)
	{
		GameObject go = GameObject.FindGameObjectWithTag(tag.ToString());
		if (go == null)
		{
			return null;
		}
		return go.transform;
	}

	/// <summary>
	/// Activates or deactivates the object and every object below it.
	/// </summary>
	public static void ActiveChildren(GameObject parent, bool active)
	{
		foreach (Transform child in parent.transform)
		{
			ActiveChildren(child.gameObject, active);
		}
		parent.SetActive(active);
	}

	private static void SetLayer(Transform tran, int layer)
	{
		tran.gameObject.layer = layer;
		foreach (Transform child in tran)
		{
			SetLayer(child, layer);
		}
	}
}
