/*
 * Draws and animates one row of the recent-rooms list: Create builds the child graphics once, Bind
 * fills in a record, and Appear or Leave start the entry or exit motion. Each frame, Update eases
 * the animation values toward their targets and calls Apply, which writes colours, position, scale
 * and pill sizes. Apply then re-runs text measurement and placement only when the text, the space
 * reserved for the pills or the row width has changed. Pointer handlers only set hovered and
 * pressed, and Update turns them into smooth values. Join, fill and delete requests are passed to
 * the owning card, and RowGone tells it when a leaving row has faded out.
 */
namespace PeakVoiceFix;

using System;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// One row of the recent-rooms list: code, what happened, when, a join pill and a delete pill.
internal sealed class RecentRoomRow : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler,
    IPointerDownHandler, IPointerUpHandler, IPointerClickHandler
{
    internal const float Height = 58;

    private const float Inset = 4;
    private const float PillHeight = 32;
    private const float PillGap = 6;
    private const float RightPad = 8;
    private const float TextLeft = 16;
    private const float CodeSize = 23;

    internal LastJoinedRoomRecord Record;
    private float baseY;
    /// <summary>
    /// Both start at -1, meaning "never placed" and "not armed"; an armed deadline is always a
    /// positive unscaled time.
    /// </summary>
    private float placedReserve = -1, armedUntil = -1;
    private float placedWidth = -1, placedFinalReserve = -1;
    private LastJoinedRoomCard owner;
    private RectTransform rect;
    private CanvasGroup group;
    private Image hoverBackground, accent;
    private Image[] cross;
    private TextMeshProUGUI code, when, details;
    private RecentRoomPill join, delete;
    private bool hovered, pressed, current, measured;

    private float y, alpha, slide, hover, press, highlight, delay;
    private float deleteTarget, deleteShown, joinWidth, codeLine, smallLine;
    private float nextClock, codeWidth, whenWidth;
    private string placedCode, placedWhen;

    internal string Code => Record?.Code;
    internal bool Leaving { get; private set; }

    internal static RecentRoomRow Create(LastJoinedRoomCard owner, RectTransform content,
        TMP_FontAsset font, float top)
    {
        var rect = RecentRoomUi.Rect("Row", content);
        rect.anchorMin = new(0f, 1);
        rect.anchorMax = new(1f, 1);
        rect.pivot = new(0.5f, 1);
        // The anchors stretch across the content, so a negative width delta insets the row by
        // Inset on each side, for example content 400 wide gives a row 392 wide.
        rect.sizeDelta = new(-2 * Inset, Height);
        // A fully transparent Image gives the whole row a raycast target, so hover and click
        // events fire over empty space and not only over the text.
        rect.gameObject.AddComponent<Image>().color = new(0f, 0, 0, 0);

        var row = rect.gameObject.AddComponent<RecentRoomRow>();
        row.owner = owner;
        row.rect = rect;
        row.baseY = -top;
        // The CanvasGroup drives the fade and is later used to stop raycasts while the row leaves.
        row.group = rect.gameObject.AddComponent<CanvasGroup>();

        row.hoverBackground = RecentRoomUi.Rounded("Hover", rect, RecentRoomUi.Ghost, 9);
        RecentRoomUi.Stretch(row.hoverBackground.rectTransform, 0f, 2f, 0f, 2f);

        row.accent = RecentRoomUi.Rounded("Accent", rect, RecentRoomUi.Accent, 1.5f);
        var accentRect = row.accent.rectTransform;
        accentRect.anchorMin = new(0f, 0);
        accentRect.anchorMax = new(0f, 1);
        accentRect.pivot = new(0f, 0.5f);
        // Left-anchored, 3 units wide and inset 13 from top and bottom, so on a 58-high row the
        // accent bar is 32 high.
        accentRect.offsetMin = new(3, 13);
        accentRect.offsetMax = new(6, -13);

        row.code = RecentRoomUi.Text("Code", rect, font, CodeSize, RecentRoomUi.Cream,
            TextAlignmentOptions.MidlineLeft);
        row.code.characterSpacing = 2;
        row.when = RecentRoomUi.Text("When", rect, font, 16, RecentRoomUi.Dim,
            TextAlignmentOptions.MidlineRight);
        row.details = RecentRoomUi.Text("Details", rect, font, 16, RecentRoomUi.Muted,
            TextAlignmentOptions.MidlineLeft);
        row.codeLine = RecentRoomUi.LineHeight(row.code);
        row.smallLine = RecentRoomUi.LineHeight(row.details);

        row.join = RecentRoomPill.Create(rect, "Join", font, 17, PillHeight,
            RecentRoomUi.PillCream, RecentRoomUi.PillCreamHover, RecentRoomUi.PillInk,
            () => owner.Join(row));
        row.delete = RecentRoomPill.Create(rect, "Delete", font, 16, PillHeight,
            RecentRoomUi.Ghost, RecentRoomUi.GhostHover, RecentRoomUi.Cream, row.DeleteClicked);
        // Pinned to the row's right edge so its own label and icon can centre as one unit.
        foreach (var pill in new[] { row.join, row.delete })
        {
            var pillRect = pill.RectTransform;
            var rightEdge = new Vector2(1, 0.5f);
            pillRect.anchorMax = rightEdge;
            pillRect.anchorMin = rightEdge;
            pillRect.pivot = new(1, 0.5f);
        }

        // The X is two quads because there is no cross glyph: it has to read in every font the
        // game might be set to.
        row.cross = new Image[2];
        for (var i = 0; i < 2; i++)
        {
            var bar = RecentRoomUi.Rounded(i == 0 ? "CrossA" : "CrossB",
                row.delete.transform, RecentRoomUi.Muted, 1.2f);
            var barRect = bar.rectTransform;
            barRect.pivot = barRect.anchorMin = barRect.anchorMax = new(0.5f, 0.5f);
            barRect.sizeDelta = new(2.4f, 14);
            barRect.localRotation = Quaternion.Euler(0, 0, i == 0 ? 45 : -45);
            row.cross[i] = bar;
        }

        row.joinWidth = row.join.SetText(L.Get("recent_join"), 15);
        // An empty label at size 0 gives the resting delete pill its cross-only width, which is
        // both the target and the shown width from the start.
        row.deleteTarget = row.deleteShown = row.delete.SetText("", 0);
        // If the text is not yet active, measured stays false and Update calls Remeasure on the
        // first frame it is.
        row.measured = row.code.isActiveAndEnabled;
        return row;
    }

    private void Remeasure()
    {
        measured = true;
        codeLine = RecentRoomUi.LineHeight(code);
        smallLine = RecentRoomUi.LineHeight(details);
        join.FitLabel();
        delete.FitLabel();
        joinWidth = join.SetText(L.Get("recent_join"), 15);
        // Resetting placedReserve forces the next Apply to measure and place the text again with
        // the new line heights.
        placedReserve = -1;
    }

    internal void Bind(LastJoinedRoomRecord record)
    {
        Record = record;
        code.text = record.Code;
        details.text = RecentRoomFormat.Details(record, RegionControl.Describe);
        RefreshClock();
    }

    // Staggered so a full list does not fly in as one lump.
    internal void Appear(float appearDelay)
    {
        // The row starts at its final height and is invisible, shifted 22 to the right. Update
        // holds it there until delay has run down, then fades and slides it in.
        y = TargetY;
        alpha = 0;
        slide = 22;
        delay = appearDelay;
        // dt 0 makes Apply snap the delete pill width instead of animating it, so the first frame
        // is already laid out.
        Apply(0);
    }

    internal void Leave()
    {
        Leaving = true;
        hovered = pressed = false;
        // With raycasts off, a fading row cannot be hovered, clicked or re-armed.
        group.blocksRaycasts = false;
        Disarm();
    }

    internal void SetCurrent(bool value) => current = value;

    private float TargetY => baseY;

    private void RefreshClock()
    {
        if (Record == null) return;
        when.text = RecentRoomFormat.Caption(Record, DateTime.UtcNow);
        // The caption is rebuilt every 15 seconds of unscaled time, and Update stops refreshing it
        // once the row is leaving.
        nextClock = Time.unscaledTime + 15;
    }

    private void DeleteClicked()
    {
        if (Leaving) return;
        // A second click within 3 seconds of arming deletes the row; any other click arms it,
        // switches the pill to the danger colours and widens it to fit the confirm text.
        if (armedUntil > 0 && Time.unscaledTime <= armedUntil)
        {
            Disarm();
            owner.Delete(this);
            return;
        }

        armedUntil = Time.unscaledTime + 3;
        delete.SetColors(RecentRoomUi.Danger, RecentRoomUi.DangerHover, RecentRoomUi.Cream);
        deleteTarget = delete.SetText(L.Get("recent_delete_confirm"), 12);
    }

    internal void Disarm()
    {
        // Calling this when not armed does nothing, so Leave, OnDisable and the timeout can all
        // call it freely.
        if (armedUntil < 0) return;
        armedUntil = -1;
        delete.SetColors(RecentRoomUi.Ghost, RecentRoomUi.GhostHover, RecentRoomUi.Cream);
        deleteTarget = delete.SetText("", 0);
    }

    private void Update()
    {
        var dt = Time.unscaledDeltaTime;
        if (!measured && code.isActiveAndEnabled) Remeasure();
        // The arming expires on its own, for example armed at t=10 and still untouched at t=13.01.
        if (armedUntil > 0 && Time.unscaledTime > armedUntil) Disarm();
        if (!Leaving && Time.unscaledTime >= nextClock) RefreshClock();

        // While delay is positive, alpha and slide stay frozen, and the leftover delay spills at
        // most one frame into the easing.
        if (delay > 0) delay -= dt;
        else
        {
            alpha = RecentRoomsMotion.Approach(alpha, Leaving ? 0f : 1, 18, dt);
            slide = RecentRoomsMotion.Approach(slide, Leaving ? -28 : 0, 18, dt);
        }

        y = RecentRoomsMotion.Approach(y, TargetY, 18, dt);
        hover = RecentRoomsMotion.Approach(hover, hovered && !Leaving ? 1 : 0, 26, dt);
        press = RecentRoomsMotion.Approach(press, pressed ? 1 : 0, 26, dt);
        // Hover and highlight are forced to 0 while leaving, so a departing row loses its hover
        // and current styling as it fades.
        highlight = RecentRoomsMotion.Approach(highlight, current && !Leaving ? 1 : 0, 18, dt);

        Apply(dt);
        // The owner is told only once the fade is nearly complete, below 2% opacity.
        if (Leaving && alpha < 0.02f) owner.RowGone(this);
    }

    private void Apply(float dt)
    {
        if (group.alpha != alpha) group.alpha = alpha;
        var position = new Vector2(slide, y);
        if (rect.anchoredPosition != position) rect.anchoredPosition = position;
        // A full press shrinks the row by 1.2%, to a scale of 0.988.
        var scale = 1f - 0.012f * press;
        var scaleVector = new Vector3(scale, scale, 1);
        if (rect.localScale != scaleVector) rect.localScale = scaleVector;

        var fill = Color.Lerp(RecentRoomUi.Ghost, RecentRoomUi.RowCurrent, highlight);
        hoverBackground.color = Color.Lerp(fill, RecentRoomUi.RowHover, hover);
        var accentColor = RecentRoomUi.Accent;
        // The accent bar's opacity follows highlight, so it only shows on the current row.
        accentColor.a = highlight;
        accent.color = accentColor;

        var armed = armedUntil > 0;
        // Join stays visibly a button at rest; delete identifies itself by the cross only.
        join.Emphasis = 0.72f + 0.28f * hover;
        delete.Emphasis = armed ? 1f : 0.3f + 0.7f * hover;
        var crossColor = RecentRoomUi.Muted;
        // When armed, the cross is hidden because the pill shows the confirm text instead.
        crossColor.a = armed ? 0f : Mathf.Clamp01(delete.Emphasis + delete.HoverAmount);
        foreach (var crossBar in cross) crossBar.color = crossColor;

        // The join pill follows the animated delete width so the two never overlap.
        deleteShown = dt > 0
            ? RecentRoomsMotion.Approach(deleteShown, deleteTarget, 26, dt) : deleteTarget;
        SetRect(delete.RectTransform, new Vector2(deleteShown, PillHeight),
            new Vector2(-RightPad, 0));
        SetRect(join.RectTransform, new Vector2(joinWidth, PillHeight),
            new Vector2(-RightPad - deleteShown - PillGap, 0));

        // Rounded to whole pixels because the rect width keeps sub-pixel animation jitter: an
        // exact-match check would then see "changed" every frame and rewrite the text all the time.
        var reserve = Mathf.Round(RightPad + deleteShown + PillGap + joinWidth + TextLeft - 4);
        // The same sum taken with the delete pill's target width, so the layout choice can already
        // allow for the width the pill is growing or shrinking to.
        var finalReserve = Mathf.Round(RightPad + deleteTarget + PillGap + joinWidth + TextLeft - 4);
        var width = Mathf.Round(rect.rect.width);
        // The assigned text is read back rather than shadowed, so placement always works from
        // what TMP actually holds.
        var textChanged = !string.Equals(code.text, placedCode, StringComparison.Ordinal)
            || !string.Equals(when.text, placedWhen, StringComparison.Ordinal)
            || placedReserve < 0;
        if (textChanged)
        {
            placedCode = code.text;
            placedWhen = when.text;
            MeasureText();
        }
        // A new width from the delete pill's animation changes reserve, so the text is placed
        // again while the pill animates, but not measured again.
        if (textChanged || reserve != placedReserve || finalReserve != placedFinalReserve
            || width != placedWidth)
        {
            placedReserve = reserve;
            placedFinalReserve = finalReserve;
            placedWidth = width;
            PlaceText(reserve, finalReserve, width);
        }
    }

    // The only two calls that run a text layout, so they are kept behind the placement guard.
    private void MeasureText()
    {
        var saved = code.enableAutoSizing;
        code.enableAutoSizing = false;
        // Auto-sizing is paused and the size reset so codeWidth is always the width at full size,
        // not at a size shrunk earlier.
        code.fontSize = CodeSize;
        codeWidth = RecentRoomUi.PreferredWidth(code, code.text);
        whenWidth = RecentRoomUi.PreferredWidth(when, when.text);
        code.enableAutoSizing = saved;
    }

    private void PlaceText(float reserve, float finalReserve, float rowWidth)
    {
        const float gap = 12, detailsGap = 12;
        var firstLine = 20f;
        var available = rowWidth - TextLeft - reserve;
        // Row 400 with reserve 136 leaves 248 here. The branch is chosen against the final
        // reserve, so the layout does not flip halfway through the pill animation.
        var finalAvailable = rowWidth - TextLeft - finalReserve;

        // One line each for code and time; the details move to their own baseline so a long label
        // never has to collide with them.
        if (codeWidth + gap + whenWidth <= finalAvailable)
        {
            if (code.enableAutoSizing) { code.enableAutoSizing = false; code.fontSize = CodeSize; }
            // The code's right inset also leaves room for the time text plus the gap, so the two
            // never overlap on the shared line.
            RecentRoomUi.PlaceLine(code, TextLeft, reserve + whenWidth + gap, firstLine, codeLine);
            RecentRoomUi.PlaceLine(when, TextLeft, reserve, firstLine, smallLine);
            RecentRoomUi.PlaceLine(details, TextLeft, reserve, firstLine + 22, smallLine);
            return;
        }

        // Shrinking is turned on only when the code alone is wider than the final space, and the
        // font then sizes between 14 and 23.
        var shrink = codeWidth > finalAvailable;
        if (code.enableAutoSizing != shrink)
        {
            code.fontSizeMin = 14;
            code.fontSizeMax = CodeSize;
            code.enableAutoSizing = shrink;
            if (!shrink) code.fontSize = CodeSize;
        }
        RecentRoomUi.PlaceLine(code, TextLeft, reserve, firstLine, codeLine);
        // The details width leaves room for the time, but never drops below 90 (or the whole
        // space, if that is smaller) and never goes below 0. With 248 available and time 80 it is
        // 156.
        var detailsMax = Mathf.Clamp(available - whenWidth - detailsGap,
            Mathf.Min(90f, available), Mathf.Max(0f, available));
        RecentRoomUi.PlaceLine(details, TextLeft, rowWidth - TextLeft - detailsMax, firstLine + 22, smallLine);
        // The time goes on the details line, starting just after the details and ending at the
        // pill reserve.
        RecentRoomUi.PlaceLine(when, TextLeft + detailsMax + detailsGap, reserve, firstLine + 22, smallLine);
    }

    private static void SetRect(RectTransform target, Vector2 size, Vector2 position)
    {
        if (target.sizeDelta != size) target.sizeDelta = size;
        if (target.anchoredPosition != position) target.anchoredPosition = position;
    }

    public void OnPointerEnter(PointerEventData data) => hovered = true;

    public void OnPointerExit(PointerEventData data)
    {
        hovered = false;
        // Clearing pressed here stops a press that was dragged off the row from staying stuck.
        pressed = false;
    }

    public void OnPointerDown(PointerEventData data)
    {
        if (data.button == PointerEventData.InputButton.Left) pressed = true;
    }

    public void OnPointerUp(PointerEventData data)
    {
        if (data.button == PointerEventData.InputButton.Left) pressed = false;
    }

    // A single click fills the code in; a double click joins straight away.
    public void OnPointerClick(PointerEventData data)
    {
        if (data.button != PointerEventData.InputButton.Left || Leaving || Record == null) return;
        // The first click of a double click has already filled the code in, and the second then
        // joins.
        if (data.clickCount >= 2)
        {
            owner.Join(this);
            return;
        }

        owner.Fill(this);
    }

    private void OnDisable()
    {
        hovered = pressed = false;
        // The animated values are zeroed too, so a row that is enabled again does not fade out an
        // old hover or press.
        hover = press = 0;
        Disarm();
    }
}
