using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class FontMaterial
{
    public FontMaterial() => throw new System.NotImplementedException();
    public FontMaterial(LanguageCode language) => throw new System.NotImplementedException();
    public TextMeshProFont font;
    public Material material;
    public Material materialBrown;
    public Material materialGreen;
    public Material noOutlineMaterial;
}
