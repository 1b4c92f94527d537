// Stand-in for Prime31's GPGMultiplayer (Google Play Games real-time multiplayer calls). The room is the loopback
// room of GPGMultiplayerManager: the player selector and the invitation inbox choose at once (their completed events
// report success) and open that room, as does the automatch of createRoomProgrammatically.
using System.Collections.Generic;

public static class GPGMultiplayer
{
	public static string getCurrentPlayerParticipantId()
	{
		return GPGMultiplayerManager.CurrentParticipantId();
	}

	// The other participants of the room (the peer once it has joined).
	public static List<GPGParticipant> getParticipants()
	{
		return GPGMultiplayerManager.Peers();
	}

	public static void showPlayerSelector(int minPlayersToInvite, int maxPlayersToInvite)
	{
		GPGMultiplayerManager.InvitePlayers();
	}

	public static void showInvitationInbox()
	{
		GPGMultiplayerManager.OpenInvitationInbox();
	}

	public static void createRoomProgrammatically(int minAutoMatchPlayers, int maxAutoMatchPlayers, long exclusiveBitMask, int variant)
	{
		GPGMultiplayerManager.OpenRoom(true);
	}

	public static void leaveRoom()
	{
		GPGMultiplayerManager.LeaveRoom();
	}

	public static void sendReliableRealtimeMessageToAll(byte[] message)
	{
		GPGMultiplayerManager.SendToAll(message);
	}
}
