using System;

/// <summary>
/// Camera settings for one screen resolution (see PetCameraAdapter).
/// </summary>
[Serializable]
public class CameraAdaptInfo
{
	public float cameraFactor;
	public float cameraAnchorYOffset;
}
