using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class GPGMultiplayer
{
	public static string getCurrentPlayerParticipantId() { throw new System.NotImplementedException(); }
	public static List<GPGParticipant> getParticipants() { throw new System.NotImplementedException(); }
	public static void showPlayerSelector(int minPlayersToInvite, int maxPlayersToInvite) { throw new System.NotImplementedException(); }
	public static void showInvitationInbox() { throw new System.NotImplementedException(); }
	public static void createRoomProgrammatically(int minAutoMatchPlayers, int maxAutoMatchPlayers, long exclusiveBitMask, int variant) { throw new System.NotImplementedException(); }
	public static void leaveRoom() { throw new System.NotImplementedException(); }
	public static void sendReliableRealtimeMessageToAll(byte[] message) { throw new System.NotImplementedException(); }
}
