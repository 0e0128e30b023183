/*
 * Collectable piece that is hidden rather than destroyed when the player collects it, so Respawn
 * can restore it at its starting position. Collecting counts the piece in LevelManager, passes the
 * collider to the player, and enables the exit door once no pieces are left.
 */
using UnityEngine;

public class CollectableTarget : CollectableBonus
{
	//------------------------------
	// Spawn
	//------------------------------

	private Vector3 m_InitialPosition;

	////////////////////////////////////////////
	// PUBLIC METHODS
	////////////////////////////////////////////

	protected override void CustomStart()
	{
		// CustomStart runs from the base Start, so this records the position before any movement
		// toward a magnet.
		m_InitialPosition = transform.position;
	}

	protected override void OnTriggerStay(Collider i_Collider)
	{
		// Guards against counting the same piece twice while the trigger still overlaps.
		if (m_Collected) return;
		
		InteractiveObjectPlayer lPlayer = i_Collider.gameObject.GetComponent<InteractiveObjectPlayer>();
		if (lPlayer && lPlayer.IsActive())
		{
			LevelManager.Instance.AddPiece();
			lPlayer.GrabACollectable(collider);

			if (!LevelManager.Instance.PiecesLeft())
			{
				EndLevel.Instance.EnableDoor();
			}
			
			// The base OnTriggerStay is not called, so the piece survives; disabling the collider
			// and the object takes it out of play instead.
			collider.enabled = false;
			m_Collected = true;
			// Dropped here, as Update no longer runs once the piece is deactivated below.
			m_TargetTransform = null;
			
			FabricManagerExt.Instance.PlaySFX_2D(FabricManagerExt.SoundEvent.bob_col_parts);
			PoolManager.Instance.GetObjectForType(RefManager.Instance.m_TrashCollectFX.name, m_Transform.position, m_Transform.rotation, true);
			gameObject.SetActive(false);
		}
	}

	public void Respawn()
	{
		m_Collected = false;
		collider.enabled = true;
		// Undoes every collection step: the flag, the collider, the position reached by magnet
		// pull, and the active state.
		transform.position = m_InitialPosition;
		gameObject.SetActive(true);
	}
}
