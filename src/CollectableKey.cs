/*
 * Key pickup that opens the doors of m_TypeToOpen through DoorManager when an active player or
 * player part stays in its trigger.
 */
using UnityEngine;

public class CollectableKey : CollectableBonus
{
	//------------------------------
	// Attributes
	//------------------------------

	public DoorManager.DoorType m_TypeToOpen;

	////////////////////////////////////////////
	// PUBLIC METHODS
	////////////////////////////////////////////

	protected override void OnTriggerStay(Collider i_Collider)
	{
		InteractiveObjectBase lInteractiveObjectBase = i_Collider.gameObject.GetComponent<InteractiveObjectBase>();
		if (lInteractiveObjectBase && lInteractiveObjectBase.IsActive())
		{
			if (lInteractiveObjectBase.m_TypeID == InteractiveObjectBase.IOType.Player || lInteractiveObjectBase.m_TypeID == InteractiveObjectBase.IOType.PlayerPart)
			{
				// Passes false because the base OnTriggerStay destroys the object after notifying
				// the collider; when called with the default argument, OpenDoors destroys the key
				// itself.
				OpenDoors(false);
				base.OnTriggerStay(i_Collider);	
			}
		}
	}

	public void OpenDoors(bool i_Destroy = true)
	{
		FabricManagerExt.Instance.PlaySFX_2D(FabricManagerExt.SoundEvent.bob_col_key);
		DoorManager.Instance.OpenDoors(m_TypeToOpen, true, transform.position);
		if (i_Destroy)
		{
			Destroy(gameObject);
		}
	}

	////////////////////////////////////////////
	// PRIVATE METHODS
	////////////////////////////////////////////

// For debug purpose
//////////////////////
	private void OnDrawGizmos()
	{
		// Editor gizmo coloured by door type: a 0.5 radius wire sphere drawn in the key's local
		// space.
		Gizmos.color = DoorManager.DoorTypeToColor(m_TypeToOpen);
		Gizmos.matrix = transform.localToWorldMatrix;
		Gizmos.DrawWireSphere(Vector3.zero, 0.5f);
	}
//////////////////////
}
