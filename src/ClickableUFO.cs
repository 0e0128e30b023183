/*
 * Lets the player click a hidden UFO once to collect a power-up reward. Start marks it as already
 * found when ProgressionManager reports no UFO in the level, and the found flag then blocks
 * clicks. A click counts only when mouse-up follows mouse-down within m_MaxClickTime; Clicked
 * records the find, adds m_QtyToGive of the chosen power-up, plays the found animation and sound,
 * and opens a UFOPopup initialised with this instance.
 */
using UnityEngine;

public class ClickableUFO : MonoBehaviour
{
	public enum PowerUpType
	{
		Magnet,
		MasterKey,
		Unfreeze
	}

	public enum UFOType
	{
		UFO,
		RocketCar
	}
	
	[System.Serializable]
	public class Art
	{
		public Animation	m_Animation;
		public AnimationClip	m_Found;
		public AnimationClip	m_Hidden;
	}
	
	public UFOType m_Type;

	public PowerUpType m_TypeToGive;

	public int m_QtyToGive;

	/// <summary>
	/// Seconds allowed between press and release, so a long hold does not count as a click.
	/// </summary>
	private float m_MaxClickTime = 0.5f;
	private bool m_Found;
	private float m_TimeClick;

	public Art m_Art;

	void Start()
	{
		m_Found = !ProgressionManager.Instance.UFOInLevel();
		if(m_Found)
		{
			m_Art.m_Animation.Play(m_Art.m_Found);
		}
	}

	void OnMouseDown()
	{
		if (!m_Found)
		{
			m_TimeClick = Time.time;
		}
	}

	void OnMouseUp()
	{
		if (!m_Found && Time.time - m_TimeClick < m_MaxClickTime)
		{
			Clicked();
		}
	}
	
	private void Clicked()
	{
		ProgressionManager.Instance.UFOClicked();
		ProgressionManager.Instance.incUFOFound();
		if (m_TypeToGive == PowerUpType.Magnet)
		{
			ProgressionManager.Instance.AddMagnets(m_QtyToGive);
		}
		else if (m_TypeToGive == PowerUpType.MasterKey)
		{
			ProgressionManager.Instance.AddMasterKeys(m_QtyToGive);
		}
		else if (m_TypeToGive == PowerUpType.Unfreeze)
		{
			ProgressionManager.Instance.AddUnfreezes(m_QtyToGive);
		}

		m_Found = true;
		m_Art.m_Animation.Play(m_Art.m_Found);
		FabricManagerExt.Instance.PlaySFX_2D(FabricManagerExt.SoundEvent.bob_UI_probe03);

		PopupManager.Instance.ShowPopup(ApplicationConfig.POPUP.UFOPopup);
		UFOPopup lPopup = PopupManager.Instance.m_CurrentPopup as UFOPopup;
		lPopup.Init(this);
	}

	/// <summary>
	/// Reports FIND_UFO to the achievement manager with a quantity of 1000.
	/// </summary>
	public void Accepted()
	{
		QuantityBasedStruct lItem = new QuantityBasedStruct(AchievementConfig.ITEM.FIND_UFO, 1000);
		AchievementManager.Instance.Notify(AchievementConfig.TYPE.QUANTITY_BASED, AchievementConfig.GROUP.NONE, lItem);
	}
}
