/*
 * ItemProperty is a record with public fields, and Item holds a copy of its values.
 * InitItemProperty copies them into Item's private fields, which are then exposed through
 * read-only properties. Until that call, an Item returns default values: zero, null or false.
 * OverlappingCount and conbinQuantity are the only values that can change afterwards.
 */
using UnityEngine;

public class ItemProperty
{
	public int id;
    public ItemType type;
	public string name;
	public int price;
	public int conbinQuantity;
	public string texture;
	public string description;
	public string prefabName;
    public bool isOverlapping;
    public int overlappingCount;
	public string functionName;
};

public class Item {
	private int id;
	private ItemType type;
	private string name;
	private int price;
	/// <summary>
	/// This field is public as well as exposed through the ConbinQuantity getter, so callers can
	/// change it directly, unlike the other copied values.
	/// </summary>
	public int conbinQuantity;
	private string texture;
	private string description;
	private bool isOverlapping;
	private int overlappingCount;
	private string functionName;

	public Item ()
	{

	}
	
    public int Id
    {
        get { return id; }
    }

    public ItemType Type
    {
        get { return type; }
    }

    public string Name
    {
        get { return name; }
    }

    public int Price
	{
		get { return price; }
	}

	public int ConbinQuantity
	{
		get { return conbinQuantity; }
	}
	
	public string Description
	{
		get { return description; }
	}

    public string Texture
    {
        get { return texture; }
    }

    public bool IsOverlapping
    {
        get { return isOverlapping; }
    }

    /// <summary>
    /// This is the only property with a setter, so the count can change after InitItemProperty
    /// while the other values stay as copied.
    /// </summary>
    public int OverlappingCount
    {
        get { return overlappingCount; }
        set { overlappingCount = value; }
    }
	
	public string FunctionName
	{
		get { return functionName; }
	}

	/// <summary>
	/// Copies each field that Item keeps from the record, so calling this again overwrites all of
	/// them.
	/// </summary>
	public void InitItemProperty(ItemProperty itemProperty)
	{
        type = itemProperty.type;
		id = itemProperty.id;
		name = itemProperty.name;
		price = itemProperty.price;
		conbinQuantity = itemProperty.conbinQuantity;
		texture = itemProperty.texture;
		description = itemProperty.description;
		isOverlapping = itemProperty.isOverlapping;
		overlappingCount = itemProperty.overlappingCount;
		functionName = itemProperty.functionName;
	}
	
	void Awake () {
	}
	
	void Update ()
	{
	}

	public void Serialize()
	{
	}
	
	public void Deserialize()
	{
	}
}
