/*
 * The plugin's start: the Harmony patch hands event 186 to NetworkManager before the client's own
 * OnEvent, and the card sits on an overlay canvas.
 */
using System.Collections.Generic;
using ExitGames.Client.Photon;
using PeakVoiceFix;
using Photon.Realtime;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests;

public class StartTests
{
    [Fact]
    public void StartForwardsEvent186AndPutsTheCardOnAnOverlayCanvas()
    {
        using var game = new Game();
        var client = new LoadBalancingClient();
        var handled = new List<byte>();
        // Records each code that reaches the client's own event handling, in arrival order.
        client.EventReceived += photonEvent => handled.Add(photonEvent.Code);

        // Two events from sender 7: only the newest payload per sender is kept, so "last" replaces
        // "first".
        client.OnEvent(new EventData { Code = 186, Sender = 7, CustomData = "first" });
        client.OnEvent(new EventData { Code = 186, Sender = 7, CustomData = "last" });
        // Code 185 from sender 8 must not be stored, which the missing key below confirms.
        client.OnEvent(new EventData { Code = 185, Sender = 8, CustomData = "other" });

        Assert.Equal("last", NetworkManager.LastData[7]);
        Assert.False(NetworkManager.LastData.ContainsKey(8));
        // All three codes, including both 186 events, still reach the handler in order, so
        // forwarding removes none of them.
        Assert.Equal(new byte[] { 186, 186, 185 }, handled);
        // The card's direct parent is taken to be the canvas object.
        var canvas = game.Card.transform.parent.gameObject;
        Assert.Equal(RenderMode.ScreenSpaceOverlay, canvas.GetComponent<Canvas>().renderMode);
        Assert.NotNull(canvas.GetComponent<GraphicRaycaster>());
    }
}
