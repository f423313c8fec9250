/// <summary>
/// Edge of a frame or map.
/// </summary>
public enum Side
{
    Top,
    Bottom,
    Left,
    Right
}
