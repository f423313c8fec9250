/*
 * Moves two background sprites against the current frame's corners and reports their world sizes.
 * Awake caches both SpriteRenderers for the size getters. StickToTheFrame reads the current frame
 * from FramesManager and places the bottom object below-left and the top object above-right of the
 * corner pair. Because positions come from world bounds, any scaling must happen before
 * StickToTheFrame runs.
 */
using UnityEngine;

public class BackgroundMapChangeManager : SingletonNotPersistent<BackgroundMapChangeManager>
{
    public GameObject BackgroundBottomGo;
    public GameObject BackgroundTopGo;

    public float VerticalScale;
    public float HorizontalScale;

    private SpriteRenderer _spriteRendererTopBackground;
    private SpriteRenderer _spriteRendererBottomBackground;
    private
        void Awake()
    {
        _spriteRendererTopBackground = BackgroundTopGo.GetComponent<SpriteRenderer>();
        _spriteRendererBottomBackground = BackgroundBottomGo.GetComponent<SpriteRenderer>();
    }

    public void StickToTheFrame()
    {
        ChangePos(BackgroundBottomGo, Side.Bottom);
        ChangePos(BackgroundTopGo, Side.Right);
    }

    /// <summary>
    /// Returns renderer bounds, which are in world space and include the object's current scale,
    /// not the sprite's native size.
    /// </summary>
    public Vector2 GetWorldSpriteSizeBackgroundMapChangeTop()
    {
        return _spriteRendererTopBackground.bounds.size;
    }

    public Vector2 GetWorldSpriteSizeBackgroundMapChangeBottom()
    {
        return _spriteRendererBottomBackground.bounds.size;
    }

    private void ChangePos(GameObject gObject, Side side)
    {
        float x = 0;
        float y = 0;
        SpriteRenderer sprite = gObject.GetComponent<SpriteRenderer>();
        FrameBehaviour currentFrame = SingletonNotPersistent<FramesManager>.Instance.GetCurrentFrame();
        float halfSpriteSizeX = sprite.bounds.size.y / 2;
        float halfSpriteSizeY = sprite.bounds.size.x / 2;
        Vector2 bottomPos = currentFrame.BottomCorner.transform.position;
        Vector2 rightPos = currentFrame.RightCorner.transform.position;
        float halfCornerSizeY = currentFrame.GetSizeYSpriteCorner(Side.Bottom) / 2;
        float halfCornerSizeX = currentFrame.GetSizeXSpriteCorner(Side.Right) / 2;
        // Both cases start from the right corner's x and the bottom corner's y. Bottom subtracts
        // half the corner size and half the sprite size, so the sprite sits just outside; Right
        // adds them. Example: rightPos.x 8, corner width 1 and sprite width 4 give x = 8 - 0.5 - 2
        // = 5.5 for Bottom and 10.5 for Right. Any other Side leaves the object at the origin.
        switch (side)
        {
            case Side.Bottom:
                x = rightPos.x - halfCornerSizeX - halfSpriteSizeY;
                y = bottomPos.y - halfCornerSizeY - halfSpriteSizeX;
                break;
            case Side.Right:
                x = rightPos.x + halfCornerSizeX + halfSpriteSizeY;
                y = bottomPos.y + halfCornerSizeY + halfSpriteSizeX;
                break;
        }
        gObject.transform.position = new Vector2(x, y);
    }

    private void ChangeSize(GameObject gObject)
    {
        MapBehaviour currentMap = SingletonNotPersistent<MapManager>.Instance.GetCurrentMap();
        SpriteRenderer sprite = gObject.GetComponent<SpriteRenderer>();
        float width = sprite.sprite.bounds.size.x;
        float height = sprite.sprite.bounds.size.y;
        float newScaleHorizontal = VerticalScale + currentMap.GetWidth() / width;
        float newScaleVertical = HorizontalScale + currentMap.GetHeight() / height;
        gObject.transform.localScale = new Vector3(newScaleHorizontal, newScaleVertical, transform.localScale.z);
    }
}
