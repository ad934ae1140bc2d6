/*
 * The recent-rooms card. Each Photon room the player joins is recorded first in the list (a record
 * of the same code is replaced, and a handful are kept), saved, and the list shown again: the old
 * rows leave and a RecentRoomRow per record appears, staggered. The row of the room the player is in
 * is marked current. Rows ask the card to fill their code into the room-code field, to join, or to
 * delete; Enter in the field joins the code typed there.
 */
namespace PeakVoiceFix;

using System;
using System.Collections.Generic;
using Photon.Pun;
using TMPro;
using UnityEngine;

internal sealed class LastJoinedRoomCard : MonoBehaviourPunCallbacks
{
    private const int MaxRecords = 5;
    private const float Width = 400, Pad = 8, FieldHeight = 40;

    internal readonly List<LastJoinedRoomRecord> Records = LastJoinedRoomRecord.Load();
    internal readonly List<RecentRoomRow> Rows = new();
    internal TMP_InputField Field;
    private RectTransform rect, content;
    private TMP_FontAsset font;

    internal static LastJoinedRoomCard Create(RectTransform canvas, TMP_FontAsset font)
    {
        var rect = RecentRoomUi.Rect("RecentRooms", canvas);
        rect.anchorMin = rect.anchorMax = rect.pivot = new(0, 1);
        rect.anchoredPosition = new(24, -24);
        RecentRoomUi.Stretch(RecentRoomUi.Rounded("Background", rect, RecentRoomUi.PillInk, 14).rectTransform,
            0, 0, 0, 0);

        // The room-code field spans the top of the card, above the rows.
        var fieldRect = RecentRoomUi.Rounded("Field", rect, RecentRoomUi.Ghost, 9).rectTransform;
        fieldRect.anchorMin = new(0, 1);
        fieldRect.anchorMax = new(1, 1);
        fieldRect.pivot = new(0.5f, 1);
        fieldRect.sizeDelta = new(-2 * Pad, FieldHeight);
        fieldRect.anchoredPosition = new(0, -Pad);
        var field = fieldRect.gameObject.AddComponent<TMP_InputField>();
        field.textViewport = fieldRect;
        field.textComponent = RecentRoomUi.Text("Text", fieldRect, font, 20, RecentRoomUi.Cream,
            TextAlignmentOptions.MidlineLeft);
        RecentRoomUi.Stretch(field.textComponent.rectTransform, 12, 0, 12, 0);
        field.onSubmit.AddListener(code => PhotonNetwork.JoinRoom(code));

        var content = RecentRoomUi.Rect("Rows", rect);
        RecentRoomUi.Stretch(content, Pad, FieldHeight + 2 * Pad, Pad, Pad);

        var card = rect.gameObject.AddComponent<LastJoinedRoomCard>();
        card.rect = rect;
        card.content = content;
        card.font = font;
        card.Field = field;
        card.Show();
        return card;
    }

    public override void OnJoinedRoom()
    {
        var code = PhotonNetwork.CurrentRoom.Name;
        Records.RemoveAll(record => record.Code == code);
        Records.Insert(0, new LastJoinedRoomRecord
        {
            Code = code,
            Region = PhotonNetwork.CloudRegion,
            // The master client at the moment of joining is the player who created the room.
            Hosted = PhotonNetwork.IsMasterClient,
            WhenUtc = DateTime.UtcNow,
        });
        if (Records.Count > MaxRecords) Records.RemoveRange(MaxRecords, Records.Count - MaxRecords);
        LastJoinedRoomRecord.Save(Records);
        Show();
    }

    private void Show()
    {
        rect.sizeDelta = new(Width, FieldHeight + 3 * Pad + Records.Count * RecentRoomRow.Height);
        foreach (var row in Rows) row.Leave();
        for (var i = 0; i < Records.Count; i++)
        {
            var row = RecentRoomRow.Create(this, content, font, i * RecentRoomRow.Height);
            row.Bind(Records[i]);
            row.Appear(i * 0.04f);
            Rows.Add(row);
        }
    }

    private void Update()
    {
        var room = PhotonNetwork.CurrentRoom?.Name;
        foreach (var row in Rows) row.SetCurrent(row.Code == room);
    }

    internal void Fill(RecentRoomRow row) => Field.text = row.Code;

    internal void Join(RecentRoomRow row) => PhotonNetwork.JoinRoom(row.Code);

    internal void Delete(RecentRoomRow row)
    {
        Records.RemoveAll(record => record.Code == row.Code);
        LastJoinedRoomRecord.Save(Records);
        Show();
    }

    internal void RowGone(RecentRoomRow row)
    {
        Rows.Remove(row);
        Destroy(row.gameObject);
    }
}
