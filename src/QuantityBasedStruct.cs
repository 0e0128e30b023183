/// <summary>
/// A quantity to count toward an achievement. A goal of 0 keeps AchievementConfig's goal.
/// </summary>
public class QuantityBasedStruct
{
	public AchievementConfig.ITEM m_Item;
	public int m_Quantity;
	public int m_Goal;

	public QuantityBasedStruct(AchievementConfig.ITEM i_Item, int i_Quantity) : this(i_Item, i_Quantity, 0)
	{
	}

	public QuantityBasedStruct(AchievementConfig.ITEM i_Item, int i_Quantity, int i_Goal)
	{
		m_Item = i_Item;
		m_Quantity = i_Quantity;
		m_Goal = i_Goal;
	}
}
