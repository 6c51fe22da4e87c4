// The other scene builders: AdvTest, the hidden ad test screen that AdvTester's key sequence loads; and the other
// prefabs: the effects (EffectsPrefabs.cs).
using UnityEngine;

public static partial class Scenes
{
    static partial void RegisterOthers()
    {
        Player.RegisterScene("AdvTest", AdvTest);
        RegisterEffects();
    }

    /// <summary>AdvShower with its two NGUI buttons, one per ad network; AdvShower shows each only while that
    /// network has an ad ready.</summary>
    public static void AdvTest()
    {
        var root = new GameObject("UI Root") { layer = LayerMask.NameToLayer("UI") };
        Child("Camera", root).AddComponent<Camera>().tag = "UICamera";
        AdvShower shower = Child("AdvShower", root).AddComponent<AdvShower>();
        shower.TapForTap_Button = AdvButton("TapForTap_Button", "Tap for Tap", shower.gameObject);
        shower.Chartboost_Button = AdvButton("Chartboost_Button", "Chartboost", shower.gameObject);
    }

    static Transform AdvButton(string name, string text, GameObject parent)
    {
        GameObject button = Child(name, parent);
        button.AddComponent<BoxCollider>();
        Child("Label", button).AddComponent<UILabel>().text = text;
        return button.transform;
    }
}
