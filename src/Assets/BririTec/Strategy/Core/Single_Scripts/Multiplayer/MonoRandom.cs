// The random numbers that both online peers must draw alike: a small linear congruential generator whose whole state
// is randomSeed, so a peer that takes the seed sent with a message ("Start", "Attack") draws the same sequence.
public static class MonoRandom
{
	public static int randomSeed;

	public static int seed
	{
		set { randomSeed = value; }
	}

	// An int from min (inclusive) to max (exclusive), as Random.Range(int, int).
	public static int fetchRandom(int min, int max)
	{
		randomSeed = (int)((randomSeed * 1103515245L + 12345L) & 0x7fffffff);
		if (max <= min)
		{
			return min;
		}
		return min + (randomSeed >> 16) % (max - min);
	}
}
