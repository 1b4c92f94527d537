// Stand-in for NVIDIA's Tegra capability plugin (nvsyscaps): this machine has no Tegra GPU, so the family is unknown.
public static class nvsyscaps
{
	public enum Nv_TegraGpuFamily
	{
		NT_Unknown,
		NT_Tegra2,
		NT_Tegra3,
		NT_Wayne,
		NT_Logan,
	}

	public static Nv_TegraGpuFamily GpuFamily
	{
		get { return Nv_TegraGpuFamily.NT_Unknown; }
	}
}
