/*
 * The recent-rooms card from the plugin's start: rooms joined are recorded and shown, a row fills,
 * joins and deletes, and the rules under them. Pointer handlers are called as the EventSystem would.
 */
using System;
using System.Linq;
using PeakVoiceFix;
using Photon.Pun;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Tests;

public class RecentRoomsTests
{
    private static RecentRoomPill Pill(RecentRoomRow row, string name) =>
        row.GetComponentsInChildren<RecentRoomPill>().First(pill => pill.gameObject.name == name);

    /// <summary>
    /// A row counts as marked when its Accent image is more than half opaque.
    /// </summary>
    private static bool Marked(RecentRoomRow row) =>
        row.GetComponentsInChildren<Image>().First(image => image.gameObject.name == "Accent").color.a > 0.5f;

    [Fact]
    public void JoinedRoomsAreRecordedAndShownNewestFirstWithTheCurrentMarked()
    {
        using var game = new Game();
        // PhotonNetwork is static and shared by every test, so the region is set here instead of
        // trusting its starting value; RegionControl names eu as Europe.
        PhotonNetwork.CloudRegion = "eu";
        // CreateRoom makes this player the master client, so this record is Hosted; the JoinRoom
        // below does not, so its record reads Joined.
        PhotonNetwork.CreateRoom("AB12CD");
        PhotonNetwork.JoinRoom("XY34ZW");
        // Each join shows the card again and the earlier rows leave; after a second of frames the
        // row that left is gone, so Rows holds just the two current rows.
        Game.Frames(1);

        var rows = game.Card.Rows;
        Assert.Equal(new[] { "XY34ZW", "AB12CD" }, rows.Select(row => row.Code));
        Assert.Equal(new[] { "Joined · Europe", "Hosted · Europe" }, rows.Select(row => Game.Part(row, "Details").text));
        Assert.Equal("just now", Game.Part(rows[0], "When").text);
        Assert.Equal(new[] { true, false }, rows.Select(Marked));
        // Row i is created i row heights below the top of the rows area, so the second row sits at
        // -Height.
        Assert.Equal(-RecentRoomRow.Height, ((RectTransform)rows[1].transform).anchoredPosition.y);
        Assert.Equal(new[] { "XY34ZW", "AB12CD" }, LastJoinedRoomRecord.Load().Select(record => record.Code));
    }

    [Fact]
    public void ASecondJoinReplacesTheRecordAndAHandfulIsReadBackAtStart()
    {
        string config;
        using (var game = new Game())
        {
            // After F6 the list is F6 E5 D4 C3 B2, because A1 was trimmed past five; the second D4
            // removes the old D4 and goes first, giving D4 F6 E5 C3 B2.
            foreach (var code in new[] { "A1", "B2", "C3", "D4", "E5", "F6", "D4" }) PhotonNetwork.JoinRoom(code);
            config = BepInEx.Paths.ConfigPath;
        }

        // Destroying the first card ran OnDisable, which took it off Photon's callback list; the
        // new card loads the saved file from the same folder.
        using var again = new Game(config);
        Assert.Equal(new[] { "D4", "F6", "E5", "C3", "B2" }, again.Card.Records.Select(record => record.Code));
        Assert.Equal(new[] { "D4", "F6", "E5", "C3", "B2" }, again.Card.Rows.Select(row => row.Code));
    }

    [Fact]
    public void ClickFillsAndDoubleClickJoinPillAndEnterJoin()
    {
        using var game = new Game();
        PhotonNetwork.JoinRoom("AB12CD");
        PhotonNetwork.JoinRoom("XY34ZW");
        Game.Frames(1);

        // A single click only fills the field and leaves the current room as it was; the
        // clickCount 2 click below joins.
        game.Card.Rows[1].OnPointerClick(new PointerEventData { clickCount = 1 });
        Assert.Equal("AB12CD", game.Card.Field.text);
        Assert.Equal("XY34ZW", PhotonNetwork.CurrentRoom.Name);
        game.Card.Rows[1].OnPointerClick(new PointerEventData { clickCount = 2 });
        Assert.Equal("AB12CD", PhotonNetwork.CurrentRoom.Name);
        // Joining AB12CD moved it to the front; once the old rows have left, Rows[1] is XY34ZW,
        // which the Join pill then joins.
        Game.Frames(1);
        Pill(game.Card.Rows[1], "Join").OnPointerClick(new PointerEventData());
        Assert.Equal("XY34ZW", PhotonNetwork.CurrentRoom.Name);
        game.Card.Field.onSubmit.Invoke("QQ11");
        Assert.Equal("QQ11", PhotonNetwork.CurrentRoom.Name);
    }

    [Fact]
    public void DeleteArmsLapsesAfterThreeSecondsAndASecondClickInTimeForgets()
    {
        using var game = new Game();
        PhotonNetwork.JoinRoom("AB12CD");
        PhotonNetwork.JoinRoom("XY34ZW");
        Game.Frames(1);
        var delete = Pill(game.Card.Rows[1], "Delete");
        string Label() => Game.Part(delete, "Label").text;

        // The first click arms the delete; 3.1 s later it has lapsed back to an empty label, so
        // the next click only arms it again and both rows stay.
        delete.OnPointerClick(new PointerEventData());
        Assert.Equal("Delete?", Label());
        Game.Frames(3.1f);
        Assert.Equal("", Label());
        delete.OnPointerClick(new PointerEventData());
        Assert.Equal(2, game.Card.Rows.Count);
        Game.Frames(2);
        // This click comes 2 s after arming, inside the window, so it deletes AB12CD.
        delete.OnPointerClick(new PointerEventData());
        Assert.Equal("", Label());
        // The deleted row needs these frames to leave; afterwards one row object remains and the
        // file holds only XY34ZW.
        Game.Frames(1);

        Assert.Equal(new[] { "XY34ZW" }, game.Card.Rows.Select(row => row.Code));
        Assert.Single(UnityEngine.Object.FindObjectsOfType<RecentRoomRow>());
        Assert.Equal(new[] { "XY34ZW" }, LastJoinedRoomRecord.Load().Select(record => record.Code));
    }

    [Fact]
    public void CaptionStepsAndRegionsWithoutAName()
    {
        var then = new DateTime(2026, 1, 1, 12, 0, 0, DateTimeKind.Utc);
        var record = new LastJoinedRoomRecord { Code = "AB12CD", Region = "xx", WhenUtc = then };
        // Each step is checked at its boundary: 59 s is under a minute, 60 s gives TotalMinutes 1,
        // 60 min gives TotalHours 1, and 24 h gives TotalDays 1.
        Assert.Equal("just now", RecentRoomFormat.Caption(record, then.AddSeconds(59)));
        Assert.Equal("1 min ago", RecentRoomFormat.Caption(record, then.AddSeconds(60)));
        Assert.Equal("1 h ago", RecentRoomFormat.Caption(record, then.AddMinutes(60)));
        Assert.Equal("1 d ago", RecentRoomFormat.Caption(record, then.AddHours(24)));
        // Hosted defaults to false, and xx has no name, so the region code is shown as it is.
        Assert.Equal("Joined · xx", RecentRoomFormat.Details(record, RegionControl.Describe));
    }

    [Fact]
    public void ACodeAndTimeThatDoNotFitTakeTwoLinesAndACodeTooWideShrinks()
    {
        using var game = new Game();
        // Each join goes first, so Rows runs AB12CD, the 16-letter code, then the 20-letter code.
        foreach (var code in new[] { "ABCDEFGHIJKLMNOPQRST", "ABCDEFGHIJKLMNOP", "AB12CD" }) PhotonNetwork.JoinRoom(code);
        Game.Frames(1);

        var rows = game.Card.Rows;
        // AB12CD keeps its time on the first line at -20, and both long codes push it to a second
        // line at -42; only the 20-letter code turns on auto-sizing.
        Assert.Equal(new[] { -20f, -42f, -42f }, rows.Select(row => Game.Part(row, "When").rectTransform.anchoredPosition.y));
        Assert.Equal(new[] { false, false, true }, rows.Select(row => Game.Part(row, "Code").enableAutoSizing));
    }
}
