// Stand-in for NGUI's UIWidget: holds alpha, size and depth; nothing is drawn.
public class UIWidget : UIRect
{
    public override float alpha { get; set; } = 1f;
    public int width { get; set; } = 100;
    public int height { get; set; } = 100;
    public int depth { get; set; }

    // Set by NGUI's panel when it draws the widget; nothing is drawn here, so it stays null unless set.
    public UIDrawCall drawCall { get; set; }
}
