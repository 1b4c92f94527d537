using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GPGMultiplayerManager : UnityEngine.MonoBehaviour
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
}
