/*
 * Builds a rectangular frame around the current map from four corner strips and four border
 * strips. Each piece is scaled from the map's width or height and FramesManager's FrameWidthScale
 * and BorderWidthScale, then positioned against the map's edge points. Border positions read the
 * corners' world bounds and their own, so resizing must come before positioning. SetUp does both
 * steps, while ChangePosOnNextMap resizes the pieces and moves the whole frame to the current map.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms.Impl;

public class FrameBehaviour : MonoBehaviour
{
    public GameObject TopCorner;
    public GameObject BottomCorner;
    public GameObject LeftCorner;
    public GameObject RightCorner;
    public GameObject TopBorder;
    public GameObject BottomBorder;
    public GameObject LeftBorder;
    public GameObject RightBorder;

    /// <summary>
    /// Resize first, because SetUpFrame's border positions read bounds that depend on the scales
    /// set here.
    /// </summary>
    public void SetUp()
    {
        ResizeFrame();
        SetUpFrame();
    }

    /// <summary>
    /// SetUpFrame is not called, so the pieces are not repositioned against the new map's edge
    /// points here.
    /// </summary>
    public void ChangePosOnNextMap()
    {
        ResizeFrame();
        Vector3 leftWidthMapPos = SingletonNotPersistent<MapManager>.Instance.GetCurrentMap().LeftWidthPointMap.position;
        Vector3 topHeightMapPos = SingletonNotPersistent<MapManager>.Instance.GetCurrentMap().TopHeightPointMap.position;
        // Centres the frame half a screen right of the map's left edge and half a screen below its
        // top, which covers a screen-sized view starting at the map's top-left corner. Example:
        // left x 0, top y 20 and a 17.8 by 10 screen give (8.9, 15). z is kept.
        transform.position = new Vector3(
        leftWidthMapPos.x + SingletonNotPersistent<ScreenParams>.Instance.ScreenWorldWidth / 2,
        topHeightMapPos.y - SingletonNotPersistent<ScreenParams>.Instance.ScreenWorldHeight / 2, transform.position.z);
    }

    /// <summary>
    /// Returns the chosen corner's world width, including its scale; a Side with no case returns 0.
    /// GetSizeYSpriteCorner does the same for height.
    /// </summary>
    public float GetSizeXSpriteCorner(Side side)
    {
        float spriteWidth = 0;
        switch (side)
        {
            case Side.Top:
                spriteWidth = TopCorner.GetComponent<SpriteRenderer>().bounds.size.x;
                break;
            case Side.Bottom:
                spriteWidth = BottomCorner.GetComponent<SpriteRenderer>().bounds.size.x;
                break;
            case Side.Left:
                spriteWidth = LeftCorner.GetComponent<SpriteRenderer>().bounds.size.x;
                break;
            case Side.Right:
                spriteWidth = RightCorner.GetComponent<SpriteRenderer>().bounds.size.x;
                break;
        }

        return spriteWidth;
    }

    public float GetSizeYSpriteCorner(Side side)
    {
        float spriteHeight = 0;
        switch (side)
        {
            case Side.Top:
                spriteHeight = TopCorner.GetComponent<SpriteRenderer>().bounds.size.y;
                break;
            case Side.Bottom:
                spriteHeight = BottomCorner.GetComponent<SpriteRenderer>().bounds.size.y;
                break;
            case Side.Left:
                spriteHeight = LeftCorner.GetComponent<SpriteRenderer>().bounds.size.y;
                break;
            case Side.Right:
                spriteHeight = RightCorner.GetComponent<SpriteRenderer>().bounds.size.y;
                break;
        }
        return spriteHeight;
    }

    /// <summary>
    /// Public so the layout can be applied again without resizing. It assumes the scales from
    /// ResizeFrame are already in place.
    /// </summary>
    public void SetUpFrame()
    {
        SetCornerPosition(TopCorner, Side.Top);
        SetCornerPosition(BottomCorner, Side.Bottom);
        SetCornerPosition(LeftCorner, Side.Left);
        SetCornerPosition(RightCorner, Side.Right);
        SetBorderPosition(TopBorder, Side.Top);
        SetBorderPosition(BottomBorder, Side.Bottom);
        SetBorderPosition(LeftBorder, Side.Left);
        SetBorderPosition(RightBorder, Side.Right);
    }

    /// <summary>
    /// Top and bottom pieces stretch along the map width, and left and right pieces along the map
    /// height. The other axis gets a fixed thickness from FramesManager.
    /// </summary>
    private void ResizeFrame()
    {
        ResizeCorner(TopCorner, true);
        ResizeCorner(BottomCorner, true);
        ResizeCorner(LeftCorner);
        ResizeCorner(RightCorner);
        ResizeBorder(TopBorder, true);
        ResizeBorder(BottomBorder, true);
        ResizeBorder(LeftBorder);
        ResizeBorder(RightBorder);
    }

    private void SetCornerPosition(GameObject spriteGo, Side side)
    {
        SpriteRenderer spriteRenderer = spriteGo.GetComponent<SpriteRenderer>();
        Vector2 calcPos = GetFramePosHandleWithBounds(spriteRenderer, side);
        spriteGo.transform.position = calcPos;
    }

    private void ResizeCorner(GameObject spriteGo, bool isHorizontal = false)
    {
        SpriteRenderer spriteRenderer = spriteGo.GetComponent<SpriteRenderer>();
        // Starting from Vector3.one keeps z at 1 whatever the previous scale was.
        Vector3 localScale = Vector3.one;
        MapBehaviour current = SingletonNotPersistent<MapManager>.Instance.GetCurrentMap();
        if (isHorizontal)
        {
            float width = spriteRenderer.sprite.bounds.size.x;
            // Length scale is map size divided by native sprite size, plus half the frame
            // thickness and twice the border thickness, so corner strips reach past the map edge.
            // Example: map width 10, sprite width 2, FrameWidthScale 0.4 and BorderWidthScale 0.1
            // give 5 + 0.2 + 0.2 = 5.4, a world length of 10.8.
            localScale.x = current.GetWidth() / width + SingletonNotPersistent<FramesManager>.Instance.FrameWidthScale / 2 +
                           SingletonNotPersistent<FramesManager>.Instance.BorderWidthScale * 2;
            localScale.y = SingletonNotPersistent<FramesManager>.Instance.FrameWidthScale;
        }
        else
        {
            float height = spriteRenderer.sprite.bounds.size.y;
            localScale.y = current.GetHeight() / height + SingletonNotPersistent<FramesManager>.Instance.FrameWidthScale / 2 +
                           SingletonNotPersistent<FramesManager>.Instance.BorderWidthScale * 2;
            localScale.x = SingletonNotPersistent<FramesManager>.Instance.FrameWidthScale;
        }
        spriteGo.transform.localScale = localScale;
    }

    private void SetBorderPosition(GameObject spriteGo, Side side)
    {
        Vector2 calcPos = GetBorderPosHandleWithBounds(spriteGo.GetComponent<SpriteRenderer>(), side);
        spriteGo.transform.position = calcPos;
    }

    private void ResizeBorder(GameObject spriteGo, bool isHorizontal = false)
    {
        SpriteRenderer spriteRenderer = spriteGo.GetComponent<SpriteRenderer>();
        MapBehaviour currentMap = SingletonNotPersistent<MapManager>.Instance.GetCurrentMap();
        Vector3 localScale = Vector3.one;
        if (isHorizontal)
        {
            float width = spriteRenderer.sprite.bounds.size.x;
            // Borders are shortened instead: map size over sprite size, minus the frame thickness
            // and half the border thickness. With the same numbers, 5 - 0.4 - 0.05 = 4.55, a world
            // length of 9.1 for a map 10 wide.
            localScale.x = currentMap.GetWidth() / width - SingletonNotPersistent<FramesManager>.Instance.FrameWidthScale -
                           SingletonNotPersistent<FramesManager>.Instance.BorderWidthScale / 2;
            localScale.y = SingletonNotPersistent<FramesManager>.Instance.BorderWidthScale;
        }
        else
        {
            float height = spriteRenderer.sprite.bounds.size.y;
            localScale.y = currentMap.GetHeight() / height - SingletonNotPersistent<FramesManager>.Instance.FrameWidthScale -
                           SingletonNotPersistent<FramesManager>.Instance.BorderWidthScale / 2;
            localScale.x = SingletonNotPersistent<FramesManager>.Instance.BorderWidthScale;
        }
        spriteGo.transform.localScale = localScale;
    }

    /// <summary>
    /// Puts each corner strip's centre on the matching map edge, at that edge's midpoint.
    /// </summary>
    private Vector2 GetFramePosHandleWithBounds(SpriteRenderer spriteRenderer, Side side)
    {
        Vector2 calcPosition = Vector2.zero;
        MapBehaviour currentMap = SingletonNotPersistent<MapManager>.Instance.GetCurrentMap();
        Vector2 leftPos = currentMap.LeftWidthPointMap.position;
        Vector2 rightPos = currentMap.RightWidthPointMap.position;
        Vector2 bottomPos = currentMap.BottomHeightPointMap.position;
        Vector2 topPos = currentMap.TopHeightPointMap.position;

        switch (side)
        {
            case Side.Top:
                calcPosition = new Vector2(
                    leftPos.x + currentMap.GetWidth() / 2,
                    topPos.y);
                break;
            case Side.Bottom:
                calcPosition = new Vector2(
                    leftPos.x + currentMap.GetWidth() / 2,
                    bottomPos.y);
                break;
            case Side.Left:
                calcPosition = new Vector2(
                    leftPos.x,
                    bottomPos.y + currentMap.GetHeight() / 2);
                break;
            case Side.Right:
                calcPosition = new Vector2(
                    rightPos.x,
                    bottomPos.y + currentMap.GetHeight() / 2);
                break;
        }
        return calcPosition;
    }

    /// <summary>
    /// Puts each border just inside its corner strip. The offset from the map edge is half the
    /// corner's thickness plus half the border's own thickness, both in world units, so both pieces
    /// must already be scaled.
    /// </summary>
    private Vector2 GetBorderPosHandleWithBounds(SpriteRenderer spriteRenderer, Side side)
    {
        Vector2 calcPosition = Vector2.zero;
        MapBehaviour currentMap = SingletonNotPersistent<MapManager>.Instance.GetCurrentMap();
        Vector2 leftPos = currentMap.LeftWidthPointMap.position;
        Vector2 rightPos = currentMap.RightWidthPointMap.position;
        Vector2 bottomPos = currentMap.BottomHeightPointMap.position;
        Vector2 topPos = currentMap.TopHeightPointMap.position;

        switch (side)
        {
            case Side.Top:
                calcPosition = new Vector2(
                    leftPos.x + currentMap.GetWidth() / 2,
                    topPos.y - GetSizeYSpriteCorner(Side.Top) / 2 - spriteRenderer.bounds.size.y / 2);
                break;
            case Side.Bottom:
                calcPosition = new Vector2(
                    leftPos.x + currentMap.GetWidth() / 2,
                    bottomPos.y + GetSizeYSpriteCorner(Side.Bottom) / 2 + spriteRenderer.bounds.size.y / 2);
                break;
            case Side.Left:
                calcPosition = new Vector2(
                    leftPos.x + GetSizeXSpriteCorner(Side.Left) / 2 + spriteRenderer.bounds.size.x / 2,
                    bottomPos.y + currentMap.GetHeight() / 2);
                break;
            case Side.Right:
                calcPosition = new Vector2(
                    rightPos.x - GetSizeXSpriteCorner(Side.Right) / 2 - spriteRenderer.bounds.size.x / 2,
                    bottomPos.y + currentMap.GetHeight() / 2);
                break;
        }
        return calcPosition;
    }
}
