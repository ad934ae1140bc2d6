/*
 * A pill button of a recent-rooms row: a rounded background with a centred label. SetText returns
 * the width the pill needs for a label (the label and its padding on both sides), Emphasis scales
 * the background's opacity, and the pill's own hover eases in and out. A left click calls onClick.
 */
namespace PeakVoiceFix;

using System;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

internal sealed class RecentRoomPill : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler,
    IPointerClickHandler
{
    private Image background;
    private TextMeshProUGUI label;
    private float padding;
    private Color rest, hover;
    private Action onClick;
    private bool hovered;

    internal RectTransform RectTransform => background.rectTransform;
    internal float Emphasis { get; set; } = 1;
    internal float HoverAmount { get; private set; }

    internal static RecentRoomPill Create(Transform parent, string name, TMP_FontAsset font, float padding,
        float height, Color background, Color hover, Color ink, Action onClick)
    {
        // Half the height as the corner radius makes the ends round.
        var image = RecentRoomUi.Rounded(name, parent, background, height / 2);
        var pill = image.gameObject.AddComponent<RecentRoomPill>();
        pill.background = image;
        pill.padding = padding;
        pill.onClick = onClick;
        pill.label = RecentRoomUi.Text("Label", image.rectTransform, font, 15, ink, TextAlignmentOptions.Center);
        pill.SetColors(background, hover, ink);
        pill.FitLabel();
        return pill;
    }

    internal float SetText(string text, float fontSize)
    {
        label.text = text;
        label.fontSize = fontSize;
        return 2 * padding + RecentRoomUi.PreferredWidth(label, text);
    }

    // The label fills the pill inside the paddings, so it stays centred while the pill's width animates.
    internal void FitLabel() => RecentRoomUi.Stretch(label.rectTransform, padding, 0, padding, 0);

    internal void SetColors(Color background, Color hover, Color ink)
    {
        rest = background;
        this.hover = hover;
        label.color = ink;
    }

    private void Update()
    {
        HoverAmount = RecentRoomsMotion.Approach(HoverAmount, hovered ? 1 : 0, 26, Time.unscaledDeltaTime);
        var color = Color.Lerp(rest, hover, HoverAmount);
        color.a *= Emphasis;
        background.color = color;
    }

    public void OnPointerEnter(PointerEventData data) => hovered = true;

    public void OnPointerExit(PointerEventData data) => hovered = false;

    public void OnPointerClick(PointerEventData data)
    {
        if (data.button == PointerEventData.InputButton.Left) onClick();
    }
}
