// The map scene builder (UITest).
using UnityEngine;

public static partial class Scenes
{
    static partial void RegisterMap()
    {
        Player.RegisterScene("UITest", UITest);
    }

    public static void UITest()
    {
        UIRoot(UIPanelEnum.MapPanel);
    }
}
