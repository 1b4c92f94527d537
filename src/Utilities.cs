using System;

public static class Utilities
{
	// The network counts as reachable unless the setting BROADSWORD_OFFLINE=1 says it is down.
	public static bool CheckForInternet()
	{
		return Environment.GetEnvironmentVariable("BROADSWORD_OFFLINE") != "1";
	}

	// No NVIDIA Shield here.
	public static bool IsDeviceShield()
	{
		return false;
	}
}
