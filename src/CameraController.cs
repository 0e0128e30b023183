/*
 * Drives the level camera each physics step in one mode at a time: forced pan, opening zoom,
 * closing zoom, a 180-degree flip on double tap, a shake, or normal play with pinch zoom and
 * one-finger tilt. Public methods such as StartInitialZoomOut, ForcePan, ShakeCamera and
 * StartFinalZoomIn only set flags, and FixedUpdate checks those flags in priority order. In most
 * modes the z distance is recomputed from m_CurrentZoomLevel, and panning blends the followed
 * transform with m_WorldCenter by a weight that depends on zoom. Gravity is then set opposite the
 * camera's up axis, so tilting the camera tilts the level's gravity.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
	/// <summary>
	/// Set in Awake and cleared in OnDestroy; with several instances, the last one to wake is the
	/// one returned.
	/// </summary>
	private static CameraController m_Instance;
	public static CameraController Instance { get { return m_Instance; } }

	//------------------------------
	// Configuration
	//------------------------------

	public float m_MinZoomLevel = 1f;
	/// <summary>
	/// Zoom levels map to camera z as m_MinimumDistance * (1 + level), so with the defaults level 1
	/// gives z = 12, level 9 (where the opening zoom stops) gives 60, and the maximum 11 gives 72.
	/// </summary>
	public float m_MaxZoomLevel = 11f;
	public float m_InitialZoomLevel = 1f;
	/// <summary>
	/// Replaces m_InitialZoomLevel in Start when ApplicationManager reports a small device.
	/// </summary>
	public float m_InitialZoomLevelSmall = 1f;
	public float m_FinalZoomLevel = 9f;

	public float m_ZoomSpeed = 15f;
	public float m_MobileZoomSpeed = 2f;
	public float m_ZoomSpeedInitial = 7.5f;
	public float m_ZoomSpeedFinal = 5f;
	public float m_FlipSpeedFinal = 5f;
	public float m_FlipSpeed = 10f;

	public float m_RotationSpeed = 200f;
	/// <summary>
	/// Lerp rates for the tilt angle, each multiplied by Time.fixedDeltaTime: TouchDamping while
	/// dragging, and ReleaseDamping while the angle coasts back to zero after release.
	/// </summary>
	public float m_RotationTouchDamping = 20f;
	public float m_RotationReleaseDamping = 10f;

	public float m_Gravity = 25f;
	private float m_MinimumDistance = 6f;

	private float m_ShakeTime = 0.35f;
	/// <summary>
	/// ForceCameraPan spreads the whole pan delta evenly over this many seconds.
	/// </summary>
	private float m_ForcePanTime = 0.5f;

	/// <summary>
	/// Selects the transform that ApplyCameraPan tracks; when the chosen transform is null, the
	/// player is tracked instead.
	/// </summary>
	public enum ToFollow
	{
		Bob,
		IceCube,
		Coverton
	}
	//------------------------------
	// References
	//------------------------------

	public Transform m_Player;
	public Transform m_IceCube;
	public Transform m_WorldCenter;
	public Transform m_Coverton;
	public GameObject m_FxRoofCollapse;

	//------------------------------
	// Attributes
	//------------------------------

	private bool m_FirstTouch;
	/// <summary>
	/// Set together with m_FirstTouch by StartInitialZoomOut, and cleared when the zoom reaches
	/// m_FinalZoomLevel or when a new touch begins.
	/// </summary>
	private bool m_InitialZoom;
	/// <summary>
	/// Set when a double tap is detected; m_FlipVariablesSet marks that the flip's target rotation
	/// was computed on the flip's first step.
	/// </summary>
	private bool m_Flip180;
	private bool m_FlipVariablesSet;
	private bool m_ShakeCamera;
	private bool m_FinalZoom;
	private bool m_CantFlipCamera;
	private bool m_CantTiltCamera;
	private bool m_ForcePan;

	private float m_CurrentZoomLevel;
	private float m_CurrentRatio;
	private float m_TimeAtFirstTouch;
	private float m_RotationAngleInertia;
	private float m_RotationSign;
	private float m_RotationAngle;
	private float m_CurrentShakeTime;
	private float m_ShakeQuantity;
	private float m_ForcePanStart;
	private float m_ForcePanZoomDelta;
	/// <summary>
	/// Screen-space bounds, computed in Start, of the areas where a press cannot start a double tap
	/// (see IsInRange).
	/// </summary>
	private float m_X1, m_X2, m_X3, m_X4;
	private float m_Y1, m_Y2;

	private ToFollow m_ToFollow = ToFollow.Bob;

	private Vector3 m_CurrentPos = new Vector3(-1, -1, 0);
	private Vector3 m_PreviousPos = Vector3.zero;
	private Vector3 m_Pivot;
	private Vector3 m_ForcePanPosition;
	private Vector3 m_ForcePanDelta;

	private Callback m_ForcePanCallback;

	private Quaternion m_DesiredFlipRotation;

	private Transform m_Transform;

	//------------------------------
	// Audio
	//------------------------------

	private FabricManagerExt	m_AudioManager;
	private bool				m_ZoomSfxAtPlay;
	/// <summary>
	/// Zoom level from the previous normal-play step, which PlayZoomSfx uses to detect a change.
	/// </summary>
	private	float				m_PreviousZoomLevel;

	#region double tap
	private bool m_Pressed;
	private bool m_OutOfReach;
	private bool m_ValideRelease;
	private float m_PressedTime;
	private float m_LastPressedTime;
	private Vector2 m_PressedPos;
	#endregion
	////////////////////////////////////////////
	// PUBLIC METHODS
	////////////////////////////////////////////
	#region Unity methods
	void Awake()
	{
		// Gravity stays zero until StartLevel or a FixedUpdate mode restores it, so bodies do not
		// fall before the level starts.
		m_Instance = this;
		Physics.gravity = Vector3.zero;

		// If a Coverton object exists, the camera starts on it; ChangeWhoToFollow always accepts a
		// target other than Bob.
		InteractiveObjectCoverton lCover = FindObjectOfType(typeof(InteractiveObjectCoverton)) as InteractiveObjectCoverton;
		if(lCover != null)
		{
			m_Coverton = lCover.transform;
			ChangeWhoToFollow(ToFollow.Coverton);
		}
	}

	void Start()
	{
		m_Transform = transform;
		// Screen centre in pixels, the point the one-finger tilt rotates around.
		m_Pivot = new Vector3(Screen.width / 2, Screen.height / 2, 0);

		if (ApplicationManager.Instance.IsSmallDevice())
		{
			m_InitialZoomLevel = m_InitialZoomLevelSmall;
		}

		m_CurrentZoomLevel = m_InitialZoomLevel;

		m_Transform.rotation = Quaternion.identity;

		// The camera starts directly over the followed object at the z of the initial zoom level,
		// for example 6 * (1 + 1) = 12.
		if(m_ToFollow == ToFollow.Coverton)
		{
			m_Transform.position = new Vector3(m_Coverton.position.x, m_Coverton.position.y, m_MinimumDistance * (1 + m_CurrentZoomLevel));
		}
		else
		{
			m_Transform.position = new Vector3(m_Player.position.x, m_Player.position.y, m_MinimumDistance * (1 + m_CurrentZoomLevel));
		}

		m_AudioManager = FabricManagerExt.Instance;

		// DoubleTap
		m_X1 = Screen.width * 0.14f;
		// On a 1000 x 1000 screen these give X1 = 140, X2 = 250, X3 = 750, X4 = 860, Y1 = 860 and
		// Y2 = 150 pixels.
		m_X2 = Screen.width * 0.25f;
		m_X3 = m_X2 * 3;
		m_X4 = Screen.width - m_X1;
		
		m_Y1 = Screen.height - Screen.height * 0.14f;
		m_Y2 = Screen.height * 0.15f;
	}

	void OnDestroy()
	{
		m_Instance = null;
	}
	#endregion
	//------------------------------
	// Touch manager (not in fixed update because it messes with the FirstTouch flag)
	//------------------------------

	void Update()
	{
		#region GHOST ANIM
		// Touch side effects are skipped while paused, after the game ends, or while the screen is
		// locked.
		if(LevelManager.Instance.IsPaused || LevelManager.Instance.GameHasEnded || LevelManager.Instance.ScreenLocked)
		{
			return;
		}
		if(Input.touchCount > 0 )
		{
			if(Input.GetTouch(0).phase == TouchPhase.Began)
			{
				if(RefManager.Instance.Player.m_CutsceneController.CurrentAnim == AnimType.GHOST)
				{
					RefManager.Instance.Player.m_CutsceneController.SetSkipAnim();
				}
				
				// A touch during the opening zoom ends it at the current zoom level; following Bob
				// is requested, but ChangeWhoToFollow keeps the current target while FreezeRatio
				// is 1.
				if (m_InitialZoom)
				{
					ChangeWhoToFollow(ToFollow.Bob);
					m_InitialZoom = false;
				}
			}
		}
		#endregion
	}
	//------------------------------
	// All functions related to the camera are here
	//------------------------------

	void FixedUpdate()
	{
		// Each mode branch returns, so only one mode runs per step, and a forced pan overrides all
		// others, including pause.
		if (m_ForcePan)
		{
			ForceCameraPan();
			return;
		}

		// if we are at the beginning, zoom out until we reach a good zoom level
		if (m_InitialZoom)
		{
			ApplyInitialZoom();
			return;
		}

		// The camera stays still until StartInitialZoomOut or the end of the opening zoom sets
		// m_FirstTouch.
		if (LevelManager.Instance.IsPaused || !m_FirstTouch)
		{
			return;
		}

		// if we finished
		if (m_FinalZoom)
		{
			// The closing zoom ignores flips, shakes and touch input.
			ApplyFinalZoom();
			ApplyCameraZoom();
			ApplyCameraPan();
			Physics.gravity = -m_Transform.up * m_Gravity;
			return;
		}

		#region double tap
		// The double tap is polled before the shake check, so a flip can begin during a shake; the
		// flip branch then takes priority, and the pending shake flag is handled once the flip
		// ends.
		if (!m_Flip180 && DoubleTap())
		{
			m_Flip180 = true;
			// Disabling and then re-enabling makes an effect object that is already active go
			// through OnDisable and OnEnable again.
			if(m_FxRoofCollapse)
			{
				m_FxRoofCollapse.SetActive(false);
				m_FxRoofCollapse.SetActive(true);
			}
		}
		#endregion

		// if we decided to flip the screen, perform the 180 degree rotation
		if (m_Flip180)
		{
			ApplyCameraFlip();
			ApplyCameraPan();
			return;
		}

		if (m_ShakeCamera)
		{
			ApplyCameraShake();
			ApplyCameraPan();
			return;
		}

		// In normal play, pinch zoom and the optional tilt update the targets, and then z and pan
		// ease toward them.
		CheckCameraZoomMobile();		

		if (!m_CantTiltCamera)
		{
			TiltCameraUnity();
		}
			
		ApplyCameraZoom();
		ApplyCameraPan();

		Physics.gravity = -m_Transform.up * m_Gravity;

		PlayZoomSfx();
	}

	public bool FirstTouch { get { return m_FirstTouch; } }
	public bool Flip180 { get { return m_Flip180; } }

	/// <summary>
	/// i_Shake is the largest random offset per step along each axis; the shake lasts m_ShakeTime
	/// from this call, but it only advances in steps where no higher-priority mode runs.
	/// </summary>
	public void ShakeCamera(float i_Shake = 0.1f)
	{
		if(m_FxRoofCollapse)
		{
			m_FxRoofCollapse.SetActive(true);
		}
		m_ShakeCamera = true;
		m_CurrentShakeTime = Time.time;
		m_ShakeQuantity = i_Shake;
	}

	/// <summary>
	/// Nothing in this class clears this flag, so double taps stay ignored from then on.
	/// </summary>
	public void RemoveCameraFlip()
	{
		m_CantFlipCamera = true;
	}
	/// <summary>
	/// Tilt stays disabled until a camera flip finishes, which clears this flag again.
	/// </summary>
	public void RemoveCameraTilt()
	{
		m_CantTiltCamera = true;
	}

	/// <summary>
	/// Setting m_CurrentRatio to 1 makes the opening pan ease from full target weight; StartLevel
	/// runs now, so gravity and the player start while the camera is still zooming.
	/// </summary>
	public void StartInitialZoomOut()
	{
		m_FirstTouch = true;
		m_InitialZoom = true;
		m_CurrentRatio = 1;
		m_AudioManager.PlaySFX_2D(FabricManagerExt.SoundEvent.bob_UI_zoom);
		StartLevel();
	}

	public void StartFinalZoomIn()
	{
		m_FinalZoom = true;
		m_AudioManager.PlaySFX_2D(FabricManagerExt.SoundEvent.bob_UI_zoom);
	}

	/// <summary>
	/// The delta is fixed from the camera position at call time, so a moving target is not tracked;
	/// z aims at the initial zoom distance, for example from z = 60 with level 1 the z delta is 12
	/// - 60 = -48. Without a callback, StartLevel runs when the pan ends.
	/// </summary>
	public void ForcePan(Vector3 i_Position, Callback i_Callback = null)
	{
		m_ForcePan = true;
		m_ForcePanStart = Time.time;
		m_ForcePanDelta = i_Position - m_Transform.position;
		m_ForcePanDelta.z = m_MinimumDistance * (1 + m_InitialZoomLevel) - m_Transform.position.z;

		if (i_Callback != null)
		{
			m_ForcePanCallback = i_Callback;
		}
		else
		{
			m_ForcePanCallback = StartLevel;
		}
		m_AudioManager.PlaySFX_2D(FabricManagerExt.SoundEvent.bob_UI_zoom);
	}

	public void ChangeWhoToFollow(ToFollow i_Follow)
	{
		// Switching to Bob is accepted only when FreezeManager's FreezeRatio is not exactly 1; any
		// other target is always accepted.
		if(i_Follow != ToFollow.Bob || FreezeManager.Instance.FreezeRatio != 1)
		{
			m_ToFollow = i_Follow;
		}
	}
	
	public ToFollow WhoIsFollowed()
	{
		return m_ToFollow;
	}

	public void StartLevel()
	{		
		// Gravity is set from the camera's current up axis, so it matches whatever tilt the camera
		// has at this moment.
		m_Player.rigidbody.WakeUp();
		Physics.gravity = -m_Transform.up * m_Gravity;
		m_Player.GetComponent<PlayerAnimController>().StartLevel();
		TutorialManager.Instance.TriggerReached(TutorialManager.TutorialElement.Trigger.LevelStart);
	}

	#region double Tap
	/// <summary>
	/// A tap is a press that starts inside IsInRange, stays within 30 pixels and is released within
	/// 3 seconds. A second tap whose press starts less than 3 seconds after the first tap's release
	/// returns true once and resets the pairing.
	/// </summary>
	private bool DoubleTap()
	{
		if (m_CantFlipCamera)
		{
			return false;
		}
		if (Input.GetMouseButton(0) && m_Pressed)
		{
			if (!m_OutOfReach)
			{
				Vector2 lCurrentPos;
				// With fewer than two touches the mouse position is used; otherwise the first
				// touch is used.
				if (Input.touchCount < 2)
				{
					lCurrentPos = Input.mousePosition;
				}
				else
				{
					lCurrentPos = Input.GetTouch(0).position;
				}
				float lDist = (m_PressedPos - lCurrentPos).sqrMagnitude;
				
				// The distance is compared squared, so moving 30 pixels or more from the press
				// point voids this tap.
				if (lDist >= 30 * 30)
				{
					m_OutOfReach = true;
				}
				m_ValideRelease = true;
			}
		}
		else if (Input.GetMouseButtonDown(0) || (Input.GetMouseButton(0) && !m_Pressed))
		{
			// This branch also catches a held button that is not yet registered as pressed, so a
			// press that began outside the allowed area registers once it slides into it.
			if (Input.touchCount < 2)
			{
				m_PressedPos = Input.mousePosition;
			}
			else
			{
				m_PressedPos = Input.GetTouch(0).position;
			}
			if (IsInRange(m_PressedPos))
			{
				m_Pressed = true;
				m_PressedTime = Time.time;
				// A voided previous tap cannot pair with this one.
				if (m_OutOfReach)
				{
					m_LastPressedTime = 0;
				}
				m_OutOfReach = false;
				m_ValideRelease = true;
			}
		}
		else if (Input.GetMouseButtonUp(0))
		{
			m_Pressed = false;
			if (!m_OutOfReach)
			{
				if (m_ValideRelease)
				{
					float lCurrentTime = Time.time;
					float lTimer = lCurrentTime - m_PressedTime;
					m_ValideRelease = false;
					if (lTimer < 3f)
					{	
						// Here m_LastPressedTime holds the previous tap's release time, and 0
						// means no tap is waiting for a partner; for example, a release at t =
						// 10.0 followed by a press at t = 11.2 gives 1.2 < 3 and returns true.
						lTimer = m_PressedTime - m_LastPressedTime;
						if (lTimer < 3f && m_LastPressedTime != 0)
						{
							m_LastPressedTime = 0;
							return true;
						}
						else
						{
							m_LastPressedTime = Time.time;
						}
					}
					else
					{
						// Holding for 3 seconds or longer cancels any waiting tap.
						m_LastPressedTime = 0;
					}
				}
			}
		}
		return false;
	}
	
	/// <summary>
	/// Rejects presses while a popup is open or the cancel master key button shows. It also rejects
	/// three screen zones, with the origin at bottom-left: the bottom-left corner, and in the top
	/// band both the middle half and the right corner. On a 1000 x 1000 screen, (100, 100) and
	/// (500, 900) are rejected, while (100, 900) is accepted.
	/// </summary>
	private bool IsInRange(Vector2 i_Input)
	{
		if (PopupManager.Instance.m_ListPopup.Count != 0 || HUDManager.Instance != null && HUDManager.Instance.m_CancelMasterKey.activeSelf)
		{
			return false;
		}
		if (i_Input.y < m_Y2)
		{
			if (i_Input.x < m_X1)
			{
				return false;
			}
		}
		else if (i_Input.y > m_Y1)
		{
			if ((i_Input.x > m_X2 && i_Input.x < m_X3) || (i_Input.x > m_X4))
			{
				return false;
			}
		}
		
		return true;
	}
	#endregion
	////////////////////////////////////////////
	// PRIVATE METHODS
	////////////////////////////////////////////

	private void ForceCameraPan()
	{
		// Each step moves a fixed share of the delta; with a 0.02 s fixed step that is 4 percent,
		// about 25 steps over 0.5 s. The end is decided by elapsed Time.time, and the flag is
		// cleared before the callback runs, so a callback may start a new pan.
		m_Transform.position += m_ForcePanDelta * (Time.fixedDeltaTime / m_ForcePanTime);
		if (Time.time - m_ForcePanStart >= m_ForcePanTime)
		{
			m_ForcePan = false;
			if (m_ForcePanCallback != null)
			{
				m_ForcePanCallback();
			}
		}
	}

	void ApplyCameraPan()
	{
		// we want/need the camera to focus more on the level texts than on the center of the board (only 25% of the weight on our zoom ratio)
		float lRatio = 1 - ((m_CurrentZoomLevel - m_MinZoomLevel) / (m_MaxZoomLevel - m_MinZoomLevel) * 0.75f);
		lRatio = Mathf.Clamp(lRatio, 0.0f, 1.0f);

		Vector3 lPosition;

		if(m_ToFollow == ToFollow.Coverton && m_Coverton != null)
		{
			lPosition = (m_WorldCenter.position * (1 - lRatio) + m_Coverton.position) * lRatio;
		}
		else if(m_ToFollow == ToFollow.IceCube && m_IceCube != null)
		{
			lPosition = (m_WorldCenter.position * (1 - lRatio) + m_IceCube.position) * lRatio;
		}
		else
		{
			lPosition = (m_WorldCenter.position * (1 - lRatio) + m_Player.position) * lRatio;
		}

		// maintain the current distance from the world
		lPosition.z = m_Transform.position.z;

		// This runs from FixedUpdate, where Time.deltaTime equals the fixed step, so with 0.02 s
		// the camera covers 30 percent of the gap per step.
		m_Transform.position = Vector3.Lerp(m_Transform.position, lPosition, Time.deltaTime * 15f);
	}

	void ApplyCameraZoom()
	{
		// maintain the current distance from the world
		Vector3 lPosition = m_Transform.position;
		lPosition.z = m_MinimumDistance * (1 + m_CurrentZoomLevel);

		m_Transform.position = Vector3.Lerp(m_Transform.position, lPosition, Time.deltaTime * 15f);
	}

	void ApplyInitialZoom()
	{	
		// Steps the zoom level by m_ZoomSpeedInitial per second toward m_FinalZoomLevel from
		// either side; going from 1 to 9 at 0.15 per 0.02 s step takes 54 steps, and the level may
		// pass the target by up to one step before the zoom ends.
		if(m_FinalZoomLevel > m_InitialZoomLevel)
		{
			if(m_CurrentZoomLevel < m_FinalZoomLevel)
			{
				m_CurrentZoomLevel += Time.fixedDeltaTime * m_ZoomSpeedInitial;
			}
			else
			{
				ChangeWhoToFollow(ToFollow.Bob);
				m_InitialZoom = false;
				m_FirstTouch = true;
			}
		}
		else
		{
			if(m_CurrentZoomLevel > m_FinalZoomLevel)
			{
				m_CurrentZoomLevel -= Time.fixedDeltaTime * m_ZoomSpeedInitial;
			}
			else
			{
				ChangeWhoToFollow(ToFollow.Bob);
				m_InitialZoom = false;
				m_FirstTouch = true;
			}
		}

		// The pan weight eases from 1 toward the zoom ratio without the inversion used in
		// ApplyCameraPan: at level 9 the target is 8 / 10 * 0.75 = 0.6, and the camera aims at
		// (center + player) * ratio.
		m_CurrentRatio = Mathf.Lerp(m_CurrentRatio, (m_CurrentZoomLevel - m_MinZoomLevel) / (m_MaxZoomLevel - m_MinZoomLevel) * 0.75f, Time.fixedDeltaTime * 5);

		Vector3 lPosition = (m_WorldCenter.position + m_Player.position) * m_CurrentRatio;

		// maintain the current distance from the world
		lPosition.z = m_MinimumDistance * (1 + m_CurrentZoomLevel);

		m_Transform.position = Vector3.Lerp(m_Transform.position, lPosition, Time.fixedDeltaTime * 15f);
	}

	void ApplyCameraShake()
	{
		// Translate works in the camera's local axes and the offset is not undone; the
		// ApplyCameraPan call that follows eases the camera back.
		m_Transform.Translate(Random.Range(-m_ShakeQuantity, m_ShakeQuantity), Random.Range(-m_ShakeQuantity, m_ShakeQuantity), 0.0f);

		if (Time.time - m_CurrentShakeTime >= m_ShakeTime)
		{
			m_ShakeCamera = false;
		}
	}

	void ApplyFinalZoom()
	{
		// Rotation turns toward EndLevel's m_EndLevelFix while the zoom level eases back to the
		// initial level; FixedUpdate then applies zoom and pan.
		m_Transform.rotation = Quaternion.Slerp(m_Transform.rotation, EndLevel.Instance.m_EndLevelFix.rotation, Time.fixedDeltaTime * m_FlipSpeedFinal);

		m_CurrentZoomLevel = Mathf.Lerp(m_CurrentZoomLevel, m_InitialZoomLevel, Time.fixedDeltaTime * m_ZoomSpeedFinal);
	}
	
	void ApplyCameraFlip()
	{
		// get the current angles, add 180 to the initial one, and calculate the expected quaternion
		if (!m_FlipVariablesSet)
		{
			// On the first step only, the target is the current roll plus 180 degrees. Gravity and
			// the player's velocities are zeroed so the player hangs still during the turn, and
			// objectives and the FLIP_WORLD achievement are notified once per flip.
			m_DesiredFlipRotation = Quaternion.Euler(m_Transform.localEulerAngles.x, m_Transform.localEulerAngles.y, m_Transform.localEulerAngles.z + 180);

			Physics.gravity = Vector3.zero;
			RefManager.Instance.Player.m_Rigidbody.velocity = Vector3.zero;
			RefManager.Instance.Player.m_Rigidbody.angularVelocity = Vector3.zero;

			m_FlipVariablesSet = true;
			ObjectivesManager.Instance.m_ScreenFlipped = true;

			QuantityBasedStruct lItem = new QuantityBasedStruct(AchievementConfig.ITEM.FLIP_WORLD, 1 );
			AchievementManager.Instance.Notify(AchievementConfig.TYPE.QUANTITY_BASED, AchievementConfig.GROUP.NONE, lItem);
		}
		// perform the flip using those as Slerp values
		else
		{
			m_Transform.localRotation = Quaternion.Slerp(m_Transform.localRotation, m_DesiredFlipRotation, Time.fixedDeltaTime * m_FlipSpeed);

			// once the flip is performed, cut the process
			if (Vector3.SqrMagnitude(m_Transform.localEulerAngles - m_DesiredFlipRotation.eulerAngles) < 0.5f)
			{
				// This is reached once the squared Euler-angle difference drops below 0.5;
				// clearing m_CantTiltCamera here re-enables tilt even after RemoveCameraTilt.
				Physics.gravity = -m_Transform.up * m_Gravity;

				m_CantTiltCamera = false;
				m_FlipVariablesSet = false;
				m_Flip180 = false;

				TutorialManager.Instance.RemoveDoubleTapMessage();
			}
		}
	}

	void CheckCameraZoomMobile()
	{
		// pinch to zoom
		if (Input.touchCount >= 2)
		{
			Touch lTouch0 = Input.GetTouch(0);
			Touch lTouch1 = Input.GetTouch(1);

			float lZoom = 0.0f;

			// Fingers moving the same way count as a drag, not a pinch.
			if (Vector2.Dot(lTouch0.deltaPosition, lTouch1.deltaPosition) > 0)
			{
				return;
			}
			else
			{
				// The sign comes from the moving finger's delta against the separation: touch 0 at
				// (0, 0) and touch 1 at (100, 0) moving by (10, 0) give (-100, 0) · (10, 0) =
				// -1000, so spreading the fingers lowers the zoom level and brings the camera
				// closer.
				if (lTouch0.deltaPosition.sqrMagnitude < 0.001f)
				{
					lZoom = Vector2.Dot(lTouch0.position - lTouch1.position, lTouch1.deltaPosition);
				}
				else
				{
					lZoom = Vector2.Dot(lTouch1.position - lTouch0.position, lTouch0.deltaPosition);
				}
				
				// Deltas are normalised by screen size, so on a 1000-wide screen that 10-pixel
				// move adds 0.01, and the level changes by 2 * 0.01 = 0.02, clamped to the minimum
				// and maximum levels.
				Vector2 lP0 = new Vector2(lTouch0.deltaPosition.x / Screen.width, lTouch0.deltaPosition.y / Screen.height);
				Vector2 lP1 = new Vector2(lTouch1.deltaPosition.x / Screen.width, lTouch1.deltaPosition.y / Screen.height);
				
				m_CurrentZoomLevel = Mathf.Clamp(m_CurrentZoomLevel + Mathf.Sign(lZoom) * m_MobileZoomSpeed * (lP0.magnitude + lP1.magnitude), m_MinZoomLevel, m_MaxZoomLevel);
			}
		}
	}
	
	// is there a touch?
	private bool IsTouch()
	{
		// Requires exactly one touch, so adding a second finger for a pinch ends a tilt drag.
		return Input.touchCount == 1;
	}
	
	// current touch position
	private Vector3 GetTouchPosition()
	{
		Vector2 position = Input.GetTouch(0).position;

		return new Vector3(position.x, position.y, 0.0f);
	}

	
	int m_TouchControl = 0;
	float m_fAngle;
	/// <summary>
	/// Two states: in state 0 the last angle decays toward 0 each step, so the camera coasts after
	/// release, and a new touch resets the angle and switches to state 1. In state 1 the camera
	/// rotates by a damped angle while exactly one finger stays down.
	/// </summary>
	void TiltCameraUnity()
	{
		if (PopupManager.Instance.m_ListPopup.Count != 0)
		{
			return;
		}
		#region new tilt
		switch (m_TouchControl)
		{
		case 0 :
			if (IsTouch())
			{
				m_CurrentPos = m_PreviousPos = GetTouchPosition();
				m_fAngle = 0;
				m_TouchControl = 1;
			}
            m_fAngle = Mathf.Lerp(m_fAngle, 0, Time.fixedDeltaTime * m_RotationReleaseDamping);
            m_Transform.Rotate(new Vector3(0, 0, m_fAngle));
			break;
		case 1 :
			if (IsTouch())
			{
				m_PreviousPos = m_CurrentPos;
				m_CurrentPos = GetTouchPosition();
				Vector3 lFwd = m_CurrentPos - m_Pivot;
				Vector3 lRefForward = m_PreviousPos - m_Pivot;
				Vector3 lDelta = m_PreviousPos - m_CurrentPos;
				float lInputPower = lDelta.magnitude;
				
				// Skips the step when either point lies on the pivot, where the direction is
				// undefined.
				if (lFwd.sqrMagnitude > 0.001f && lRefForward.sqrMagnitude > 0.001f)
				{
					// The sign of the cross product's z gives the turn direction around the screen
					// centre, and the size is drag length over screen width times m_RotationSpeed:
					// a 50-pixel drag on a 1000-wide screen targets 10 degrees, and the 0.4 lerp
					// factor gives 4 degrees on the first step.
					m_fAngle = Mathf.Lerp(m_fAngle, Mathf.Sign(Vector3.Cross(lRefForward, lFwd).z) * (lInputPower / Screen.width) * m_RotationSpeed, Time.fixedDeltaTime * m_RotationTouchDamping);
					m_Transform.Rotate(new Vector3(0, 0, m_fAngle));

					// Each step's angle is added to ObjectivesManager's CW total when negative and
					// to its CCW total when positive.
					if (m_fAngle < 0)
					{
						ObjectivesManager.Instance.m_TotalAngleCW += m_fAngle;
					}
					else if (m_fAngle > 0)
					{
						ObjectivesManager.Instance.m_TotalAngleCCW += m_fAngle;
					}
				}
			}
			else
			{
				m_TouchControl = 0;
			}
			break;
		}
		#endregion
	}
	
	void CheckCameraZoomUnity()
	{
		if (Input.GetAxis("Vertical") != 0)
		{
			m_CurrentZoomLevel -= Input.GetAxis("Vertical") * Time.fixedDeltaTime * m_ZoomSpeed;
			m_CurrentZoomLevel = Mathf.Clamp(m_CurrentZoomLevel, m_MinZoomLevel, m_MaxZoomLevel);
		}
	}

	private void PlayZoomSfx()
	{
		// Plays the zoom sound only in normal play, when the level changed since the last step and
		// the sound is not already playing.
		if(m_CurrentZoomLevel != m_PreviousZoomLevel)
		{
			if (m_AudioManager != null && m_AudioManager.FindIfAtPlay(FabricManagerExt.SoundEvent.bob_UI_zoom) == false)
			{
				m_AudioManager.PlaySFX_2D(FabricManagerExt.SoundEvent.bob_UI_zoom);
			}

			m_ZoomSfxAtPlay = true;
		}

		m_PreviousZoomLevel = m_CurrentZoomLevel;
	}
}
