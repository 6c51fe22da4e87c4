using UnityEngine;

/// <summary>
/// One step of a level's guide, on the step's mask object: a child of GuideManager.stepTransfrom
/// named "Step" and the step's number, whose colliders on the GuideMask layer cover the cells the
/// step does not let the player touch. key is the guide text shown in the HUD (empty for none) and
/// itemType the booster the step teaches, the only one left usable while it shows.
/// </summary>
public class StepInformation : MonoBehaviour
{
    public ItemType itemType;
    public string key;

    /// <summary>
    /// Shows the step: its mask is seen through the guide camera, which a skipped guide turned off.
    /// </summary>
    public void Guide()
    {
        GameObject guideCamera = GuideManager.Instance().camera;
        if (guideCamera != null && !guideCamera.activeSelf)
        {
            guideCamera.SetActive(true);
        }
    }
}
