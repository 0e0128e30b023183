/// <summary>
/// The achievements: what is counted, how, and the count that unlocks each one.
/// </summary>
public static class AchievementConfig
{
	public enum ITEM
	{
		FLIP_WORLD,
		FIND_UFO,
		GET_PARALYZED
	}

	public enum TYPE
	{
		QUANTITY_BASED
	}

	public enum GROUP
	{
		NONE
	}

	// By ITEM: the count that unlocks the achievement (a UFO and a freeze count 1000 each)
	private static readonly int[] m_Goals = { 100, 1000, 1000 };

	public static int Goal(ITEM i_Item)
	{
		return m_Goals[(int)i_Item];
	}

	// The game services' id of the achievement
	public static string Id(ITEM i_Item)
	{
		return "YOUR_ACHIEVEMENT_ID_" + i_Item.ToString();
	}
}
