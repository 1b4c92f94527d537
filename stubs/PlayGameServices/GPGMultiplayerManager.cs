// Stand-in for Prime31's GPGMultiplayerManager: the real-time room events, and the room itself, which joins two
// processes on this machine over loopback TCP. The port is the setting BROADSWORD_ROOM_PORT (environment variable,
// default 7777), on 127.0.0.1 only. The first process to open a room listens (participant "p_1", the host), the
// second connects ("p_2"); quick match, invite and inbox all end in that pairing. Each message is one frame:
// a 4-byte length (little-endian) and the bytes. Accept, connect and reads run on background threads; every event is
// queued to GPGManager and raised in the frame loop. A peer closing the link raises onPeerLeftEvent, a broken link
// onPeerDisconnectedEvent, a room that cannot be opened onDisconnectedFromRoomEvent. Nobody declines here, so
// onPeerDeclinedEvent is never raised.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Prime31;
using UnityEngine;

public class GPGMultiplayerManager : MonoBehaviour
{
	public static event Action<bool> onInvitePlayersCompletedEvent;
	public static event Action<bool> onInvitationInboxCompletedEvent;
	public static event Action<GPGRoom, GPGRoomUpdateStatus> onRoomCreatedEvent;
	public static event Action<GPGRoom, GPGRoomUpdateStatus> onRoomConnectedEvent;
	public static event Action<string, byte[]> onRealTimeMessageReceivedEvent;
	public static event Action onDisconnectedFromRoomEvent;
	public static event Action onLeftRoomEvent;
	public static event Action<string> onPeerLeftEvent;
	public static event Action<string> onPeerDeclinedEvent;
	public static event Action<string> onPeerDisconnectedEvent;

	private class Room
	{
		public GPGRoom info = new GPGRoom();
		public string myId;
		public string peerId;
		public TcpListener listener;
		public TcpClient client;
		public volatile bool connected;
	}

	private static Room m_room;

	internal static string CurrentParticipantId()
	{
		return m_room != null ? m_room.myId : null;
	}

	internal static List<GPGParticipant> Peers()
	{
		List<GPGParticipant> peers = new List<GPGParticipant>();
		if (m_room != null && m_room.connected)
		{
			GPGParticipant peer = new GPGParticipant();
			peer.participantId = m_room.peerId;
			peers.Add(peer);
		}
		return peers;
	}

	internal static void InvitePlayers()
	{
		GPGManager.Post(delegate { onInvitePlayersCompletedEvent.fire(true); });
		OpenRoom(true);
	}

	internal static void OpenInvitationInbox()
	{
		GPGManager.Post(delegate { onInvitationInboxCompletedEvent.fire(true); });
		OpenRoom(false);
	}

	// Opens the room: listen if the port is free, else connect to the process that listens. p_creator: raise onRoomCreatedEvent.
	internal static void OpenRoom(bool p_creator)
	{
		GPGManager.EnsurePump();
		CloseRoom();

		int port = 7777;
		string setting = Environment.GetEnvironmentVariable("BROADSWORD_ROOM_PORT");
		if (!string.IsNullOrEmpty(setting))
			port = int.Parse(setting);

		Room room = new Room();
		room.info.roomId = "loopback:" + port;
		m_room = room;

		TcpListener listener = new TcpListener(IPAddress.Loopback, port);
		try
		{
			listener.Start();
			room.listener = listener;
			room.myId = "p_1";
			room.peerId = "p_2";
			if (p_creator)
				Raise(room, delegate { if (onRoomCreatedEvent != null) onRoomCreatedEvent(room.info, GPGRoomUpdateStatus.Ok); });
			Debug.Log("Room: waiting for a player on 127.0.0.1:" + port);
		}
		catch (SocketException)
		{
			room.myId = "p_2";
			room.peerId = "p_1";
		}

		Thread thread = new Thread(delegate() { Run(room, port, p_creator); });
		thread.IsBackground = true;
		thread.Start();
	}

	internal static void LeaveRoom()
	{
		GPGManager.EnsurePump();
		CloseRoom();
		GPGManager.Post(delegate { onLeftRoomEvent.fire(); });
	}

	internal static void SendToAll(byte[] p_message)
	{
		Room room = m_room;
		if (room == null || !room.connected)
			return;
		byte[] frame = new byte[4 + p_message.Length];
		BitConverter.GetBytes(p_message.Length).CopyTo(frame, 0);
		p_message.CopyTo(frame, 4);
		room.client.GetStream().Write(frame, 0, frame.Length);
	}

	private static void CloseRoom()
	{
		Room room = m_room;
		m_room = null;
		if (room == null)
			return;
		if (room.listener != null)
			room.listener.Stop();
		if (room.client != null)
			room.client.Close();
	}

	// Background thread: pairs with the peer, then reads its frames until the link ends.
	private static void Run(Room room, int port, bool p_creator)
	{
		try
		{
			if (room.listener != null)
			{
				room.client = room.listener.AcceptTcpClient();
				room.listener.Stop();
			}
			else
			{
				room.client = new TcpClient();
				room.client.Connect(IPAddress.Loopback, port);
				if (p_creator)
					Raise(room, delegate { if (onRoomCreatedEvent != null) onRoomCreatedEvent(room.info, GPGRoomUpdateStatus.Ok); });
			}
		}
		catch (Exception)
		{
			Raise(room, delegate { onDisconnectedFromRoomEvent.fire(); });
			return;
		}

		room.client.NoDelay = true;
		room.connected = true;
		Raise(room, delegate { if (onRoomConnectedEvent != null) onRoomConnectedEvent(room.info, GPGRoomUpdateStatus.Ok); });

		try
		{
			Stream stream = room.client.GetStream();
			byte[] length = new byte[4];
			while (ReadFully(stream, length))
			{
				byte[] message = new byte[BitConverter.ToInt32(length, 0)];
				if (!ReadFully(stream, message))
					break;
				Raise(room, delegate { if (onRealTimeMessageReceivedEvent != null) onRealTimeMessageReceivedEvent(room.peerId, message); });
			}
			Raise(room, delegate { onPeerLeftEvent.fire(room.peerId); });
		}
		catch (Exception)
		{
			Raise(room, delegate { onPeerDisconnectedEvent.fire(room.peerId); });
		}
	}

	private static bool ReadFully(Stream stream, byte[] buffer)
	{
		int read = 0;
		while (read < buffer.Length)
		{
			int count = stream.Read(buffer, read, buffer.Length - read);
			if (count == 0)
				return false;
			read += count;
		}
		return true;
	}

	// Queues an event of this room; it is dropped if the room has been left by the time the frame loop raises it.
	private static void Raise(Room room, Action raise)
	{
		GPGManager.Post(delegate
		{
			if (room == m_room)
				raise();
		});
	}
}
