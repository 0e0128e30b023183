using UnityEngine;

/// <summary>
/// The game's audio wrapper over Fabric: each SoundEvent name is a Fabric event name. Every event
/// the code plays is a sound effect; the music is played by the scenes themselves. Each SoundType
/// is a Fabric group of that name, muted as a whole.
/// </summary>
public class FabricManagerExt : MonoBehaviour
{
	public enum SoundType
	{
		music,
		sfx
	}

	public enum SoundEvent
	{
		bob_UI_clic,
		bob_UI_popup_in,
		bob_UI_popup_out,
		bob_UI_unlock,
		bob_UI_stamp,
		bob_UI_swipe,
		bob_UI_panel_up,
		bob_UI_master_card,
		bob_UI_zoom,
		bob_UI_probe03,
		bob_UI_magnet,
		bob_UI_unfreez,
		bob_char_popin,
		bob_char_popout,
		bob_dr_cock_popin,
		bob_col_gelatines,
		bob_col_key,
		bob_col_parts,
		bob_ob_fan,
		bob_ob_ejection,
		bob_ob_laser_on,
		bob_ob_laser_off,
		bob_ob_Giant_crate_impact,
		bob_ob_crate_slide,
		bob_ob_crate_impact,
		bob_ob_crate_destroy,
		bob_ob_portal,
		bob_turky_hit,
		bob1_freez_ray,
		bob1_crushed,
		bob1_split,
		bob1_frozen,
		bob1_unfreez
	}

	private static FabricManagerExt m_Instance = null;
	public static FabricManagerExt Instance
	{
		get { return m_Instance; }
	}

	void Awake()
	{
		m_Instance = this;
	}

	public void PlaySFX_2D(SoundEvent i_Event)
	{
		Fabric.EventManager.Instance.PostEvent(i_Event.ToString(), Fabric.EventAction.PlaySound, gameObject);
	}

	public void StopSFX_2D(SoundEvent i_Event)
	{
		Fabric.EventManager.Instance.PostEvent(i_Event.ToString(), Fabric.EventAction.StopSound, gameObject);
	}

	public bool FindIfAtPlay(SoundEvent i_Event)
	{
		return Fabric.EventManager.Instance.IsEventActive(i_Event.ToString(), gameObject);
	}

	public void ChangeVolume(SoundEvent i_Event, float i_Volume, GameObject i_Parent = null)
	{
		Fabric.EventManager.Instance.PostEvent(i_Event.ToString(), Fabric.EventAction.SetVolume, i_Volume, i_Parent != null ? i_Parent : gameObject);
	}

	public void MuteByType(SoundType i_Type, bool i_Mute)
	{
		Fabric.EventManager.Instance.PostEvent(i_Type.ToString(), Fabric.EventAction.SetMute, i_Mute, gameObject);
	}
}
