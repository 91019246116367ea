using UnityEngine;

public static class RendererExtensions
{

    /// <summary>
    /// Counts how many of the rect's four corners fall inside the screen, 0 to 4.
    /// </summary>
    static int CountCornersVisibleFrom(this RectTransform rectTransform, Camera camera)
    {
        // Pixel screen rect, the same space as WorldToScreenPoint's x and y.
        Rect screenBounds = new Rect(0f, 0f, Screen.width, Screen.height);
        Vector3[] objectCorners = new Vector3[4];
        // Order of corners = Bottom left, top left, top right, bottom right
        rectTransform.GetWorldCorners(objectCorners);

        int visibleCorners = 0;
        Vector3 tempScreenSpaceCorner; // Cached
        for (var i = 0; i < objectCorners.Length; i++) // For each corner in rectTransform
        {
            tempScreenSpaceCorner = camera.WorldToScreenPoint(objectCorners[i]); // Transform world space position of corner to screen space
            if (screenBounds.Contains(tempScreenSpaceCorner)) // If the corner is inside the screen
            {
                visibleCorners++;
            }
        }
        return visibleCorners;
    }

    public static bool IsFullyVisibleFrom(this RectTransform rectTransform, Camera camera)
    {
        // A rect larger than the screen has no corner inside it, so it counts as neither fully nor
        // partly visible.
        return CountCornersVisibleFrom(rectTransform, camera) == 4; // True if all 4 corners are visible
    }

    public static bool IsVisibleFrom(this RectTransform rectTransform, Camera camera)
    {
        return CountCornersVisibleFrom(rectTransform, camera) > 0; // True if any corners are visible
    }

}
