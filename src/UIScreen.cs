using UnityEngine;

/// <summary>
/// Base of the menu screens: the phone's back button (Escape), the click sound, and the screen's
/// camera and audio.
/// </summary>
public class UIScreen : MonoBehaviour
{
	/// <summary>
	/// The back button handlers. Static, so a screen must remove its handler in OnDestroy.
	/// </summary>
	public static Callback m_AndroidCallback = null;

	protected bool m_ShowStaticBG = false;
	public Camera mCamera = null;

	protected bool m_BackPressed = false;
	protected FabricManagerExt m_AudioManager = null;

	protected virtual void Awake()
	{
		m_AudioManager = FabricManagerExt.Instance;
	}

	protected virtual void Start()
	{
	}

	protected virtual void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			m_BackPressed = true;

			if (m_AndroidCallback != null)
			{
				m_AndroidCallback();
			}
		}
	}

	protected virtual void OnDestroy()
	{
	}

	public virtual void ShowScreen()
	{
		gameObject.SetActive(true);
	}

	public virtual void HideScreen()
	{
		gameObject.SetActive(false);
	}

	public virtual void UnlockScreen()
	{
		m_BackPressed = false;
	}

	protected void PlayButtonSfx()
	{
		m_AudioManager.PlaySFX_2D(FabricManagerExt.SoundEvent.bob_UI_clic);
	}
}
