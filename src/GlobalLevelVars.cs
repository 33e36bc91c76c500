/*
 * Level names of the three packs and the pack sizes taken from them. Pack 0 is LevelNamesPack1,
 * pack 1 LevelNamesPack2, pack 2 LevelNamesPack3; any other pack is treated as pack 0.
 */
public class GlobalLevelVars {
	public static string[] LevelNamesPack1 = { "First Ride", "Hills", "Jump" };
	public static string[] LevelNamesPack2 = { "Canyon", "Loops" };
	public static string[] LevelNamesPack3 = { "Cliffs", "Dead End" };

	static string[] getPackNames(int pack)
	{
		switch(pack)
		{
			case 1:
				return LevelNamesPack2;
			case 2:
				return LevelNamesPack3;
			default:
				return LevelNamesPack1;
		}
	}

	public static int getPackSize(int pack)
	{
		return getPackNames(pack).Length;
	}

	/// <summary>
	/// A level index outside the pack gets a numbered name instead of throwing.
	/// </summary>
	public static string getLevelName(int level, int pack)
	{
		string[] names = getPackNames(pack);
		if (level < 0 || level >= names.Length)
			return "Level " + (level + 1);
		return names[level];
	}

	public static string getPackStringName(int pack)
	{
		switch(pack)
		{
			case 1:
				return "Medium";
			case 2:
				return "Hard";
			default:
				return "Easy";
		}
	}
}
