/// <summary>
/// Visual style of a map; the player's skin, the music and the parallax background follow it.
/// </summary>
public enum MapStyle
{
    Manga,
    Naruto,
    Chibi,
    SkullGirls,
    Shoujo,
    Pixel
}
