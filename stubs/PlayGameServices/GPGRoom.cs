// Stand-in for Prime31's GPGRoom: the real-time room that the room events report (see GPGMultiplayerManager).
public class GPGRoom
{
	public string roomId { get; set; }
}
