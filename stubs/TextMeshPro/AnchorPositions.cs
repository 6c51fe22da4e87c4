// Stand-in for old TextMeshPro's AnchorPositions: the point of the text block placed at the object's position.
namespace TMPro
{
    public enum AnchorPositions { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight, BaseLine, None }
}
