/*
 * Exposes a level's counters as public fields through a static Instance. Awake sets Instance, and
 * OnDestroy clears it only while it still points here, so an instance that has already replaced it
 * is kept.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A level's counters of what the player did, filled by the level's objects.
/// </summary>
public class ObjectivesManager : BaseManager
{
	public bool m_ScreenFlipped = false;
	public float m_TotalAngleCW = 0.0f;
	public float m_TotalAngleCCW = 0.0f;
	public List<DoorManager.DoorType> m_DoorsOpened = new List<DoorManager.DoorType>();
	public int m_NbTimesTurbinesClicked = 0;
	public bool m_BobTouchedCov = false;
	public bool m_BobTouchedFreeze = false;

	private static ObjectivesManager m_Instance = null;

	public static ObjectivesManager Instance
	{
		get { return m_Instance; }
	}

	protected override void Awake()
	{
		base.Awake();
		m_Instance = this;
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		// A later instance's Awake may already have taken Instance.
		if (m_Instance == this)
		{
			m_Instance = null;
		}
	}
}
