/// <summary>
/// Get font tool.获得字体工具，用于切换是不同语言 
/// </summary>
using UnityEngine;

/// <summary>
/// Holds one lazily created shared instance, reachable only through GetInstance because the
/// constructor is private; InitObjectPool must run before the font data, colors or score prefab are
/// read, since the constructor sets only the two FontMaterial fields.
/// </summary>
class GetFontTool
{
	private static GetFontTool instance;
	
	public tk2dFontData abandonation; 
	
	public GameObject score;
	
	public FontMaterial EN;
	public FontMaterial currentLanguage;
	
	public Color red; 
	public Color yellow; 	
	public Color blue; 
	public Color orange;
	public Color green; 
	public Color purple; 
	public Color white;
	public Color iceBlue;
	
	public Color stoneColor;
	public Color cageColor;
	public Color panColor;
	public Color lightingColor;
	public Color meteorColor;
	public Color slingshotColor;
	
	private Transform camera;
	
	private GetFontTool()
	{
		EN = new FontMaterial(LanguageCode.EN);		
		currentLanguage = new FontMaterial();
	}
	
	public void Clear()
	{	
		// Setting instance to null as well makes the next GetInstance build a fresh object whose
		// font data, colors and score prefab stay unset until InitObjectPool runs again.
		this.abandonation=null;
		this.score=null;
		this.EN=null;
		this.currentLanguage = null;
		instance = null;
	}
	
	public void InitObjectPool()
	{
		GameObject temp=Resources.Load("Font/Abandonation/Abandonationdata") as GameObject;
		abandonation= temp.GetComponent<tk2dFontData>();
		
	
		// Every color here except slingshotColor is built with alpha 0.
		red=new Color(1.0f,0,0,0);
		yellow=new Color(1.0f,1.0f,0,0);
		blue=new Color(0,0.5f,1.0f,0);
		orange=new Color(1.0f,0.5f,0,0);
		green=new Color(0,0.8f,0,0);
		purple=new Color(1,0,1,0);
		white=new Color(1,1,1,0);
		iceBlue= new Color(0,0.75f,1,0);
		
		stoneColor=new Color(0.92f,0.69f,0.44f,0f);
		cageColor=new Color(0.3f,0.3f,0.3f,0f);
		panColor=new Color(0.58f,0.51f,0.58f,0f);
		lightingColor=new Color(0.47f,0.31f,0.6f,0f);
		meteorColor=new Color(0.62f,0.4f,0.87f,0f);
		
		slingshotColor=new Color(0.81f,0.33f,0.09f,1);
		
	
		score = Resources.Load("Font/Score") as GameObject;
		// Hands the loaded score prefab to the pool manager with a count of 20.
		ObjectPoolManager.New(score,20);
	}
	
	/// <summary>
	/// Gets the instance.
	/// </summary>
	/// <returns>
	/// The instance.
	/// </returns>
	/// 
	public static GetFontTool GetInstance()
	{
		if(instance == null)
		{
			instance = new GetFontTool();	
		}
		return instance;
	}
	
	/// <summary>
	/// Switchs the language.
	/// </summary>
	public void SwitchLanguage()
	{
		// Only currentLanguage is rebuilt with the parameterless constructor; EN keeps the object
		// made in the constructor.
		currentLanguage = new FontMaterial();
	}
	
	public Transform GetTransform(){
		// The MainCamera-tagged object is looked up on the first call and cached; a destroyed
		// camera compares equal to null in Unity, so the lookup then repeats.
		if(camera==null){
			camera=GameObject.FindGameObjectWithTag("MainCamera").transform;
		}
		return camera;
	}
}
