/*
 * The uGUI helpers and the palette of the recent-rooms card: rects, rounded images and texts made
 * as children, stretching with insets, text measuring and placing a text on one line of a row.
 */
namespace PeakVoiceFix;

using TMPro;
using UnityEngine;
using UnityEngine.UI;

internal static class RecentRoomUi
{
    internal static readonly Color Ghost = new(1f, 1, 1, 0.06f), GhostHover = new(1f, 1, 1, 0.14f),
        Accent = new(0.96f, 0.66f, 0.26f, 1), Cream = new(0.98f, 0.95f, 0.88f, 1),
        Dim = new(0.98f, 0.95f, 0.88f, 0.5f), Muted = new(0.98f, 0.95f, 0.88f, 0.7f),
        PillCream = new(0.98f, 0.95f, 0.88f, 1), PillCreamHover = new(1f, 1, 1, 1),
        PillInk = new(0.12f, 0.11f, 0.1f, 1), Danger = new(0.78f, 0.22f, 0.2f, 1),
        DangerHover = new(0.9f, 0.28f, 0.24f, 1), RowCurrent = new(0.96f, 0.66f, 0.26f, 0.14f),
        RowHover = new(1f, 1, 1, 0.1f);

    internal static RectTransform Rect(string name, Transform parent)
    {
        var rect = (RectTransform)new GameObject(name, typeof(RectTransform)).transform;
        rect.SetParent(parent, false);
        return rect;
    }

    // The corner sprite for the radius is the game's art and is not shipped: the image draws as a
    // plain rectangle until one is set.
    internal static Image Rounded(string name, Transform parent, Color color, float radius)
    {
        var image = Rect(name, parent).gameObject.AddComponent<Image>();
        image.color = color;
        return image;
    }

    internal static void Stretch(RectTransform rect, float left, float top, float right, float bottom)
    {
        rect.anchorMin = new(0, 0);
        rect.anchorMax = new(1, 1);
        rect.offsetMin = new(left, bottom);
        rect.offsetMax = new(-right, -top);
    }

    internal static TextMeshProUGUI Text(string name, Transform parent, TMP_FontAsset font, float size,
        Color color, TextAlignmentOptions alignment)
    {
        var text = Rect(name, parent).gameObject.AddComponent<TextMeshProUGUI>();
        text.font = font;
        text.fontSize = size;
        text.color = color;
        text.alignment = alignment;
        return text;
    }

    internal static float LineHeight(TextMeshProUGUI text) => text.GetPreferredValues("Ag").y;

    internal static float PreferredWidth(TextMeshProUGUI text, string value) => text.GetPreferredValues(value).x;

    // Left and right are insets from the parent's edges; middle is the distance from its top to the
    // line's middle, where the Midline-aligned text sits.
    internal static void PlaceLine(TextMeshProUGUI text, float left, float right, float middle, float height)
    {
        var rect = text.rectTransform;
        rect.anchorMin = new(0, 1);
        rect.anchorMax = new(1, 1);
        rect.pivot = new(0.5f, 0.5f);
        rect.offsetMin = new(left, -middle - height / 2);
        rect.offsetMax = new(-right, -middle + height / 2);
    }
}
