using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class nvsyscaps
{
	public static Nv_TegraGpuFamily GpuFamily { get; set; }
	public enum Nv_TegraGpuFamily
	{
		NT_Unknown,
		NT_Tegra2,
		NT_Tegra3,
		NT_Wayne,
		NT_Logan,
	}
}
