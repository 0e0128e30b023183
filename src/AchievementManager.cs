using System.IO;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Counts toward the achievements and reports one to the game services when its count reaches
/// the goal. The counts are kept in the global file.
/// </summary>
public class AchievementManager : BaseManager
{
	// Count by AchievementConfig.ITEM
	private Dictionary<int, int> m_Counts = new Dictionary<int, int>();

	private static AchievementManager m_Instance = null;

	public static AchievementManager Instance
	{
		get { return m_Instance; }
	}

	protected override void Awake()
	{
		base.Awake();
		if (m_Instance == null)
		{
			m_Instance = this;
		}
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		if (m_Instance == this)
		{
			m_Instance = null;
		}
	}

	/// <summary>
	/// Must run before ProfileManager's Start loads the global file.
	/// </summary>
	void Start()
	{
		if (m_Instance == this)
		{
			Register();
		}
	}

	public void Notify(AchievementConfig.TYPE i_Type, AchievementConfig.GROUP i_Group, QuantityBasedStruct i_Quantity)
	{
		int before = GetCount(i_Quantity.m_Item);
		int after = before + i_Quantity.m_Quantity;
		int goal = i_Quantity.m_Goal > 0 ? i_Quantity.m_Goal : AchievementConfig.Goal(i_Quantity.m_Item);
		m_Counts[(int)i_Quantity.m_Item] = after;

		// Reported once, when the count reaches the goal
		if (before < goal && after >= goal)
		{
			GooglePlayGameServicesManager.UnlockAchievement(AchievementConfig.Id(i_Quantity.m_Item));
		}
	}

	public int GetCount(AchievementConfig.ITEM i_Item)
	{
		int count;
		return m_Counts.TryGetValue((int)i_Item, out count) ? count : 0;
	}

	public void ResetAchievements()
	{
		ResetData();
	}

	#region ProfileManager

	public void Register()
	{
		ProfileManager.Instance.Register(new RegisteredGameData(ProfileManager.ManagerId.Achievement, LoadGame, SaveGame, ResetData), ProfileManager.GlobalFiles.GlobalFile);
	}

	public void ResetData()
	{
		m_Counts = new Dictionary<int, int>();
	}

	public void SaveGame(BinaryWriter ao_OutputStream)
	{
		RenvoTec.DravatroSerializer<Dictionary<int, int>, int, int>.Write(ao_OutputStream, m_Counts);
	}

	public void LoadGame(BinaryReader ao_InputStream)
	{
		m_Counts = new Dictionary<int, int>();
		RenvoTec.DravatroSerializer<Dictionary<int, int>, int, int>.Read(ao_InputStream, ref m_Counts);
	}

	#endregion
}
