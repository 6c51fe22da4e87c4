// Stand-in for NGUI's UISprite: holds the atlas sprite name; nothing is drawn.
public class UISprite : UIBasicSprite
{
    public string spriteName { get; set; } = "";
}
