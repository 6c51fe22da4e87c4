/*
 * Styles a TextMeshPro label from a shared font tool and localized strings. Awake picks a font
 * material from the language field and caches its font. Start and OnEnable call Localize, which
 * refreshes the material, looks up text by key and sheet, and passes it to SetText. SetText
 * applies one color preset, then sets ZH-marked labels' spacing and size from the current
 * language. LateUpdate copies the UIWidget draw call's render queue to the renderer's material
 * every frame.
 */
using UnityEngine;
using TMPro;

[RequireComponent(typeof(TextMeshPro))]
[RequireComponent(typeof(UILabel))]
public class TextMeshProController : MonoBehaviour
{
    private UIWidget uiWidget;
    private Renderer _renderer;
    private FontMaterial _currentFontMaterial;
    /// <summary>
    /// Localize replaces this only for ZH labels, so other labels keep the font chosen in Awake.
    /// </summary>
    private TextMeshProFont _textMeshProFont;
    private float _fontSize;

    public float ZHCharachterSpacing;
    public float ENCharachterSpacing;
    public float ZHFontSize;
    public float ENFontSize;
    public TextMeshPro textMeshPro;
    public FontColorEnum fontColor;
    public string key;
    public string sheet;
    /// <summary>
    /// ZH means the label follows the current language; any other value uses the EN material set.
    /// </summary>
    public LanguageCode language;	//	该UI是否是多语言
    public AnchorPositions positon;		//锚点
    public bool isAutoCharacterSpacing = true;
    /// <summary>
    /// When set, Awake overwrites ENFontSize with the component's font size, and Chinese size
    /// becomes ENFontSize - 4, e.g. 36 gives 32.
    /// </summary>
    public bool isAutoFontSize = true;

    /// <summary>
    /// Assigning goes through SetText, so color, material and spacing are reapplied with every
    /// change.
    /// </summary>
    public string text { get { return textMeshPro.text; } set { SetText(value); } }
    MeshRenderer meshRenderer;

    /// <summary>
    /// The renderer is fetched when null, so this works even before Awake has run.
    /// </summary>
    public bool IsOpen
    {
        get
        {
            if (meshRenderer == null)
            {
                meshRenderer = GetComponent<MeshRenderer>();
            }
            return meshRenderer.enabled;
        }
        set
        {
            if (meshRenderer == null)
            {
                meshRenderer = GetComponent<MeshRenderer>();
            }
            meshRenderer.enabled = value;
        }
    }

    /// <summary>
    /// Write-only; SetText is rerun on the current text so the new preset shows at once.
    /// </summary>
    public FontColorEnum Color
    {
        set
        {
            fontColor = value;
            SetText(textMeshPro.text);
        }
    }

    void Awake()
    {
        textMeshPro = GetComponent<TextMeshPro>();
        textMeshPro.sortingOrder = 0;
        if (language == LanguageCode.ZH)
        {
            _currentFontMaterial = GetFontTool.GetInstance().currentLanguage;
        }
        else
        {
            _currentFontMaterial = GetFontTool.GetInstance().EN;
        }
        _textMeshProFont = _currentFontMaterial.font;
        if (isAutoFontSize)
        {
            // Must happen here, before any SetText call reads ENFontSize.
            ENFontSize = textMeshPro.fontSize;
        }
        meshRenderer = GetComponent<MeshRenderer>();
        uiWidget = GetComponent<UIWidget>();
        _renderer = GetComponent<Renderer>();
        _fontSize = textMeshPro.fontSize;
        textMeshPro.isOrthographic = true;
        textMeshPro.richText = false;
        textMeshPro.font = _currentFontMaterial.font;
    }

    void Start()
    {
        Localize();
        Refresh();
    }

    void OnEnable()
    {
        textMeshPro.sortingOrder = 0;
        Localize();
    }

    void LateUpdate()
    {
        if (uiWidget != null && uiWidget.drawCall != null)
        {
            // Keeps the text's render order matched with the widget's draw call so it sorts with
            // the surrounding UI.
            _renderer.material.renderQueue = uiWidget.drawCall.renderQueue;
        }
    }

    public void Refresh()
    {
        textMeshPro.anchor = AnchorPositions.BaseLine;
        textMeshPro.anchor = AnchorPositions.Left;
        textMeshPro.anchor = positon;
    }

    public void ChangeLanguage()
    {
        Localize();
    }

    //根据当前字体类型设置文本内容
    public void SetText(string text)
    {
        // Unknown values fall back to pink, the same as FontColorEnum.Pink.
        switch (fontColor)
        {
            case FontColorEnum.Pink:
                SetPinkText(text);
                break;
            case FontColorEnum.Blue:
                SetBlueText(text);
                break;
            case FontColorEnum.Brown:
                SetBrownText(text);
                break;
            case FontColorEnum.Green:
                SetGreenText(text);
                break;
            case FontColorEnum.LightBrown:
                SetLightBrownText(text);
                break;
            case FontColorEnum.Black:
                SetBlackText(text);
                break;
            default:
                SetPinkText(text);
                break;
        }

        // Labels not marked ZH keep whatever spacing and size they already have.
        if (language == LanguageCode.ZH)
        {
            if (Language.CurrentLanguage() == LanguageCode.ZH)
            {
                // Chinese text gets line spacing 15 and, in auto mode, character spacing 6.
                textMeshPro.lineSpacing = 15;
                if (isAutoCharacterSpacing)
                {
                    textMeshPro.characterSpacing = 6;
                }
                else
                {
                    textMeshPro.characterSpacing = ZHCharachterSpacing;
                }
                if (isAutoFontSize)
                {
                    textMeshPro.fontSize = ENFontSize - 4;
                }
                else
                {
                    textMeshPro.fontSize = ZHFontSize;
                }
            }
            else
            {
                textMeshPro.lineSpacing = 0;
                if (isAutoCharacterSpacing)
                {
                    textMeshPro.characterSpacing = 0;
                }
                else
                {
                    textMeshPro.characterSpacing = ENCharachterSpacing;
                }
                // Non-Chinese display always uses ENFontSize, even when isAutoFontSize is off.
                textMeshPro.fontSize = ENFontSize;
            }
        }
    }

    /// <summary>
    /// Pink and Blue use the main material; LightBrown and Black use noOutlineMaterial.
    /// </summary>
    public void SetPinkText(string text)
    {
        textMeshPro.font = _textMeshProFont;
        textMeshPro.fontSharedMaterial = _currentFontMaterial.material;
        textMeshPro.color = new Color32(229, 33, 131, 255);
        textMeshPro.text = text;
    }
    public void SetBlueText(string text)
    {
        textMeshPro.font = _textMeshProFont;
        textMeshPro.fontSharedMaterial = _currentFontMaterial.material;
        textMeshPro.color = new Color32(18, 198, 221, 255);
        textMeshPro.text = text;
    }
    public void SetLightBrownText(string text)
    {
        textMeshPro.font = _textMeshProFont;
        textMeshPro.fontSharedMaterial = _currentFontMaterial.noOutlineMaterial;
        textMeshPro.color = new Color32(142, 97, 46, 255);
        textMeshPro.text = text;
    }
    public void SetBlackText(string text)
    {
        textMeshPro.font = _textMeshProFont;
        textMeshPro.fontSharedMaterial = _currentFontMaterial.noOutlineMaterial;
        textMeshPro.color = new Color32(47, 37, 30, 255);
        textMeshPro.text = text;
    }
    /// <summary>
    /// Brown and Green set no color, so the label keeps whatever color was last applied.
    /// </summary>
    public void SetBrownText(string text)
    {
        textMeshPro.font = _textMeshProFont;
        textMeshPro.fontSharedMaterial = _currentFontMaterial.materialBrown;
        textMeshPro.text = text;
    }
    public void SetGreenText(string text)
    {
        textMeshPro.font = _textMeshProFont;
        textMeshPro.fontSharedMaterial = _currentFontMaterial.materialGreen;
        textMeshPro.text = text;
    }

    /// <summary>
    /// For ZH labels the next SetText overwrites this size.
    /// </summary>
    public void SetSize(int size)
    {
        textMeshPro.fontSize = size;
    }

    public void Localize()
    {
        // Runs before currentLanguage is read, so the material comes from the tool after its
        // switch.
        GetFontTool.GetInstance().SwitchLanguage();
        if (language == LanguageCode.ZH)
        {
            _currentFontMaterial = GetFontTool.GetInstance().currentLanguage;
            _textMeshProFont = _currentFontMaterial.font;
        }
        else
        {
            _currentFontMaterial = GetFontTool.GetInstance().EN;
        }
        // With no key, the existing text is restyled for the new language instead of being looked
        // up.
        if (string.IsNullOrEmpty(key))
        {
            SetText(textMeshPro.text);
        }
        else
        {
            // A non-empty sheet selects Language.Get(key, sheet); otherwise Language.Get(key) is
            // used.
            SetText(string.IsNullOrEmpty(key) ? string.Empty : !string.IsNullOrEmpty(sheet) ? Language.Get(key, sheet) : Language.Get(key));
        }
    }
}
