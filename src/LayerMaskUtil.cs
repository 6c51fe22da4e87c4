using UnityEngine;

public static class LayerMaskUtil
{
	/// <summary>
	/// The ray cast mask holding only the named layer.
	/// </summary>
	public static int GetRaycastLayer(LayerMaskEnum layer)
	{
		return 1 << LayerMask.NameToLayer(layer.ToString());
	}
}
