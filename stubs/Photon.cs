/*
 * Stand-in for Photon's client and the game's server (ExitGames.Client.Photon, Photon.Realtime,
 * Photon.Pun, Photon.Voice): only the members this project calls. A room is joined at once when
 * asked, and the room callbacks run; nothing goes over a network.
 */
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Photon.Realtime;
using UnityEngine;

namespace ExitGames.Client.Photon
{
    public class EventData
    {
        public byte Code;
        public int Sender;
        public object CustomData;
    }
}

namespace Photon.Realtime
{
    public class LoadBalancingClient
    {
        public event Action<EventData> EventReceived;

        // The client's plain part: the event is handed on to its listeners.
        public virtual void OnEvent(EventData photonEvent) => EventReceived?.Invoke(photonEvent);
    }

    public class Room
    {
        public string Name { get; internal set; }
    }
}

namespace Photon.Pun
{
    public static class PhotonNetwork
    {
        internal static readonly List<MonoBehaviourPunCallbacks> Targets = new();

        public static string CloudRegion { get; set; } = "eu";
        public static Room CurrentRoom { get; private set; }
        public static bool IsMasterClient { get; private set; }

        public static bool JoinRoom(string roomName) => Enter(roomName, false);

        // Whoever creates a room is its master client.
        public static bool CreateRoom(string roomName) => Enter(roomName, true);

        private static bool Enter(string roomName, bool master)
        {
            CurrentRoom = new Room { Name = roomName };
            IsMasterClient = master;
            foreach (var target in Targets.ToArray()) target.OnJoinedRoom();
            return true;
        }
    }

    public class MonoBehaviourPunCallbacks : MonoBehaviour
    {
        public virtual void OnEnable() => PhotonNetwork.Targets.Add(this);
        public virtual void OnDisable() => PhotonNetwork.Targets.Remove(this);
        public virtual void OnJoinedRoom() { }
    }
}

namespace Photon.Voice
{
    // VoiceLog.cs imports this namespace; nothing in it is called.
    public class VoiceClient { }
}
