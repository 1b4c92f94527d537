// Stand-in for Prime31's GPGParticipant: a player in the real-time room (see GPGMultiplayerManager).
public class GPGParticipant
{
	public string participantId { get; set; }
}
