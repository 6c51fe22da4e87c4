using UnityEngine;
using TMPro;

/// <summary>
/// The TextMeshPro font and its materials for one language, loaded from
/// Resources/Font/TextMeshPro/&lt;language&gt;/.
/// </summary>
public class FontMaterial
{
	public TextMeshProFont font;
	public Material material;
	public Material materialBrown;
	public Material materialGreen;
	public Material noOutlineMaterial;

	/// <summary>
	/// For the current language.
	/// </summary>
	public FontMaterial() : this(Language.CurrentLanguage())
	{
	}

	public FontMaterial(LanguageCode language)
	{
		string path = "Font/TextMeshPro/" + language.ToString() + "/";
		font = Resources.Load(path + "Font", typeof(TextMeshProFont)) as TextMeshProFont;
		material = Resources.Load(path + "Material", typeof(Material)) as Material;
		noOutlineMaterial = Resources.Load(path + "NoOutlineMaterial", typeof(Material)) as Material;
		materialBrown = Resources.Load(path + "BrownMaterial", typeof(Material)) as Material;
		materialGreen = Resources.Load(path + "GreenMaterial", typeof(Material)) as Material;
	}
}
