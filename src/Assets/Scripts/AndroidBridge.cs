/*
 * Static helpers that each create a handle to the same Java class through Unity's Android JNI
 * bridge and call one of its static methods, returning a string or an int, or nothing for load.
 */
using UnityEngine;

public class AndroidBridge {

	public AndroidBridge()
	{}

	public static string returnString()
	{
		AndroidJavaClass jc = new AndroidJavaClass("com.hoplite.broadsword1.Bridge");
		return jc.CallStatic<string>("returnString");
	}

	public static int returnInt()
	{
		AndroidJavaClass jc = new AndroidJavaClass("com.hoplite.broadsword1.Bridge");
		return jc.CallStatic<int>("returnInt");
	}

	public static string returnInstanceString()
	{
		AndroidJavaClass jc = new AndroidJavaClass("com.hoplite.broadsword1.Bridge");
		return jc.CallStatic<string>("returnString");
	}

	public static void load()
	{
		AndroidJavaClass jc = new AndroidJavaClass("com.hoplite.broadsword1.Bridge");
		jc.CallStatic("load");
	}

}
