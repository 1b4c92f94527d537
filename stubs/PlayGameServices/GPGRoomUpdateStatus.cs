// Stand-in for Prime31's GPGRoomUpdateStatus: the status the room events carry; the loopback room only reports success.
public enum GPGRoomUpdateStatus
{
	Ok
}
