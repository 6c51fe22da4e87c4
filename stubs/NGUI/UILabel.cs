// Stand-in for NGUI's UILabel: holds its text (null becomes empty, as in NGUI); nothing is drawn.
public class UILabel : UIWidget
{
    string mText = "";

    public string text
    {
        get { return mText; }
        set { mText = value ?? ""; }
    }
}
