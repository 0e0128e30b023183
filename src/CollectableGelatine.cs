/*
 * Gelatine pickup that only an active player or player part can collect: it plays the sound,
 * increments the level's gelatine count, and spawns the pooled jelly effect at its position with
 * the player's rotation. It then hands off to the base pickup, which notifies the collider and
 * destroys it.
 */
using UnityEngine;

public class CollectableGelatine : CollectableBonus
{
	protected override void CustomStart() { }

	protected override void OnTriggerStay(Collider i_Collider)
	{
		InteractiveObjectBase lInteractiveObjectBase = i_Collider.gameObject.GetComponent<InteractiveObjectBase>();
		if
		(
			lInteractiveObjectBase != null &&
			lInteractiveObjectBase.IsActive()
		)
		{
			if
			(
				lInteractiveObjectBase is InteractiveObjectPlayer ||
				lInteractiveObjectBase is InteractiveObjectPlayerPart
			)
			{
				FabricManagerExt.Instance.PlaySFX_2D(FabricManagerExt.SoundEvent.bob_col_gelatines);
				LevelManager.Instance.AddGelatine();
				PoolManager.Instance.GetObjectForType(RefManager.Instance.m_JellyCollectFX.name, transform.position, RefManager.Instance.Player.m_Transform.rotation, true);
				base.OnTriggerStay(i_Collider);
			}
		}
	}
}
