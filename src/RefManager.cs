using UnityEngine;

/// <summary>
/// The level's shared references: the registered player and creature, and the prefabs that objects
/// instantiate or take from the pool by name.
/// </summary>
public class RefManager : MonoBehaviour
{
	private static RefManager m_Instance;
	public static RefManager Instance { get { return m_Instance; } }

	public GameObject m_JellyCollectFX;
	public GameObject m_TrashCollectFX;
	public GameObject m_FreezeGunHitFX;
	public GameObject m_CrateBreakFX;
	public GameObject m_FeatherDropFX;
	public GameObject m_PlayerPartPrefab;
	public GameObject m_IceCubePrefab;
	public GameObject m_LightsParent;

	private InteractiveObjectPlayer m_Player;
	private InteractiveObjectCoverton m_Coverton;

	public InteractiveObjectPlayer Player
	{
		get { return m_Player; }
	}

	public InteractiveObjectCoverton Coverton
	{
		get { return m_Coverton; }
	}

	void Awake()
	{
		m_Instance = this;
	}

	void OnDestroy()
	{
		if (m_Instance == this)
			m_Instance = null;
	}

	public void RegisterPlayer(InteractiveObjectPlayer i_Player)
	{
		m_Player = i_Player;
	}

	public void RegisterCoverton(InteractiveObjectCoverton i_Coverton)
	{
		m_Coverton = i_Coverton;
	}
}
