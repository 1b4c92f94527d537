using System;
using System.IO;

public static class Utilities
{
	// The network counts as reachable unless the setting BROADSWORD_OFFLINE names a file that exists: while it does, the
	// network is down, so it can be lost and found again while the game runs.
	public static bool CheckForInternet()
	{
		return !File.Exists(Environment.GetEnvironmentVariable("BROADSWORD_OFFLINE"));
	}

	// No NVIDIA Shield here.
	public static bool IsDeviceShield()
	{
		return false;
	}
}
