/*
 * The player's interactive body. It handles freeze visuals and slowdown, swapping to an ice cube
 * while frozen, the magnet power-up, swapping to the cutscene model and a locked glide to a fixed
 * point at the level exit. Freeze sources call ShowFreezeEffect, and SetFrozenState swaps the body
 * for the ice cube and back. FixedUpdate applies both the slowdown curve and the glide. Pooled hit
 * effects are parented to the body and tracked in m_FreezeFXs so they can be hidden together.
 */
using UnityEngine;
using System.Collections.Generic;

public class InteractiveObjectPlayer : InteractiveObjectBase
{
	[System.Serializable]
	public class Art
	{
		public GameObject m_ChaBob, m_ChaBobCutscene;
		public GameObject m_UnfreezeGunFX;
	}
	
	[HideInInspector]
	public bool m_Frozen;
	public PlayerAnimController m_AnimController;
	public PlayerCutsceneAnimController m_CutsceneController;
	public GameObject m_Magnet;
	/// <summary>
	/// Sampled by time since the slowdown began. The value scales velocity on each physics step.
	/// </summary>
	public AnimationCurve m_ForceVariation;
	public Art m_Art;
	private bool m_SlowedFromFreeze, m_FixToExitDoor, m_MagnetEnabled;
	private float m_SlowedTime;
	private Vector3 m_FixPosition;
	private Transform m_IceCubeTransform;
	private GameObject m_IceCube;
	private bool m_PrevState;
	private List<GameObject> m_FreezeFXs = new List<GameObject>();
	
	void FixedUpdate()
	{
		if(m_SlowedFromFreeze && !m_Rigidbody.isKinematic)
		{
			// The multiplier compounds across steps: 0.9 held for three steps leaves 0.729 of the
			// starting speed.
			m_Rigidbody.velocity *= m_ForceVariation.Evaluate(m_SlowedTime);
			m_SlowedTime += Time.deltaTime;
			// The slowdown ends at the time of the curve's last key. A curve with no keys never
			// ends it.
			if(m_ForceVariation.length > 0)
			if(m_SlowedTime >= m_ForceVariation[m_ForceVariation.length-1].time)
			{
				m_SlowedFromFreeze = false;
				m_SlowedTime = 0f;
			}
		}
		if(m_FixToExitDoor)
		{
			// Eases toward the fixed point at 5 * deltaTime of the gap. It stops when x and y are
			// both within 0.01, and z is not checked.
			m_Transform.position = Vector3.Lerp(m_Transform.position, m_FixPosition, Time.deltaTime*5);
			if(Mathf.Abs((m_FixPosition - m_Transform.position).x) <= 0.01f)
				if(Mathf.Abs((m_FixPosition - m_Transform.position).y) <= 0.01f)
				m_FixToExitDoor = false;
		}
	}
	
	protected override void CustomStart()
	{
		RefManager.Instance.RegisterPlayer(this);
		// One ice cube is created and reused for every freeze, and the camera is given its
		// transform.
		m_IceCube = GameObject.Instantiate(RefManager.Instance.m_IceCubePrefab) as GameObject;
		m_IceCubeTransform = m_IceCube.transform;
		m_IceCube.SetActive(false);
		CameraController.Instance.m_IceCube = m_IceCubeTransform;
		m_Magnet.SetActive(false);
		
		RemoveBobCutscene();
	}
	
	public void ShowFreezeEffect(Vector3 i_HitPosition, bool i_SlowPlayer)
	{
	   GameObject fx = PoolManager.Instance.GetObjectForType(RefManager.Instance.m_FreezeGunHitFX.name, i_HitPosition, Quaternion.identity, true);
	   fx.transform.parent = m_Transform;
		// The pool can return an object already in the list, so it is added only once.
		if(!m_FreezeFXs.Contains(fx))
			m_FreezeFXs.Add(fx);
		m_SlowedFromFreeze = i_SlowPlayer;
		CameraController.Instance.ShakeCamera(0.1f);
		// Each new hit pushes the removal to 2 s after the latest hit.
		CancelInvoke("RemoveFreezeEffect");
		Invoke("RemoveFreezeEffect", 2f);
	}

	public void RemoveFreezeEffect()
	{
		foreach(GameObject fx in m_FreezeFXs)
		{
			// Effects parented to the hero are detached and hidden, which returns them to the pool.
			fx.transform.parent = null;
			fx.SetActive(false);
		}
	}
	
	public void ActivateMagnet()
	{
		FabricManagerExt.Instance.PlaySFX_2D(FabricManagerExt.SoundEvent.bob_UI_magnet);
		m_MagnetEnabled = true;
		m_Magnet.SetActive(true);
	}
	
	public bool MagnetEnabled
	{
		get{ return m_MagnetEnabled; }	
	}
	
	public void StartLevel()
	{
		AddBobCutscene();
		m_CutsceneController.SetArrival();
	}
	
	public void EndLevel()
	{	
		AddBobCutscene();
		m_AnimController.SetEnded();
		m_CutsceneController.SetCelebration();
		FabricManagerExt.Instance.StopSFX_2D(FabricManagerExt.SoundEvent.bob_UI_magnet);
	}
	
	public void FixToPosition(Vector3 i_FixPoint, bool i_ZoomCamera)
	{
		m_Rigidbody.isKinematic = true;
		m_FixToExitDoor = true;
		m_FixPosition = i_FixPoint;
		if(i_ZoomCamera)
			CameraController.Instance.StartFinalZoomIn();
	}
	
	public void GrabACollectable(Collider i_GrabObject)
	{
		m_AnimController.GrabACollectable(i_GrabObject);
	}
	
	public void UnfreezeGunFX()
	{
		FabricManagerExt.Instance.PlaySFX_2D(FabricManagerExt.SoundEvent.bob_UI_unfreez);
		m_Art.m_UnfreezeGunFX.SetActive(false);
		m_Art.m_UnfreezeGunFX.SetActive(true);
	}
	
	public void SetFrozenState(bool i_FrozenState)
	{
		// The unfreeze path runs only on a change from true to false. Passing true runs the freeze
		// path again on every call.
		if(m_PrevState && !i_FrozenState)
		{
			m_AnimController.SetFreeze(false);
			b_Inactive = false;
			TurnIntoIceCube(false);
		}
		else if(i_FrozenState)
		{
		  m_AnimController.SetFreeze(true);
			b_Inactive = true;
			TurnIntoIceCube(true);
		}
		m_PrevState = i_FrozenState;
	}
	
	private void TurnIntoIceCube(bool i_FrozenState)
	{
		if(i_FrozenState)
		{
			m_Frozen = true;
			m_IceCube.SetActive(true);
			m_IceCubeTransform.position = m_Transform.position;
			m_IceCubeTransform.rotation = m_Transform.rotation;
			CameraController.Instance.ChangeWhoToFollow(CameraController.ToFollow.IceCube);
			SetActiveBob(false);
			FabricManagerExt.Instance.PlaySFX_2D(FabricManagerExt.SoundEvent.bob1_frozen);
		}
		else if(m_Frozen)
		{
			m_IceCube.SetActive(false);
			// The body reappears where the ice cube ended up.
			m_Transform.position = m_IceCubeTransform.position;
			m_Transform.rotation = m_IceCubeTransform.rotation;
			CameraController.Instance.ChangeWhoToFollow(CameraController.ToFollow.Bob);
			SetActiveBob(true);
			RemoveFreezeEffect();
			m_Frozen = false;
			FabricManagerExt.Instance.PlaySFX_2D(FabricManagerExt.SoundEvent.bob1_unfreez);
		}
	}
	
	public void AddBobCutscene()
	{
		m_Art.m_ChaBob.SetActive(false);
		m_Art.m_ChaBobCutscene.SetActive(true);
	}
	
	public void RemoveBobCutscene()
	{
		m_Art.m_ChaBob.SetActive(true);
		m_Art.m_ChaBobCutscene.SetActive(false);
	}
	
	private void SetActiveBob(bool i_Activate)
	{
		// Effects parented to the hero are removed before it reappears, so they do not come back
		// with it.
		if(i_Activate)
			RemoveFreezeEffect();
		m_Transform.gameObject.SetActive(i_Activate);
	}
}
