/*
 * Makes a small crate that, when lasered, spawns a break effect and plays a destroy sound. Each
 * frame it also plays an impact sound whose volume depends on how sharply its motion stopped.
 */
using UnityEngine;

public class InteractiveObjectSmallCrate : InteractiveObjectBase
{
    public Art m_Art;
    private float m_PrevAngularVelocity;
    private float m_PrevVelocity;
    
    public override void Lasered()
    {
        PoolManager.Instance.GetObjectForType(RefManager.Instance.m_CrateBreakFX.name, m_Transform.position, Quaternion.identity, true);
        FabricManagerExt.Instance.PlaySFX_2D(FabricManagerExt.SoundEvent.bob_ob_crate_destroy);
        base.Lasered();
    }

    void Update()
    {
        float impactVolume = 0;
        // m_PrevVelocity holds last frame's squared speed, so this fires when the squared speed
        // drops from above 100 to below 10. Example: a previous value of 260 gives a volume of
        // 0.4.
        if (m_Rigidbody.velocity.sqrMagnitude < 10 && m_PrevVelocity > 100)
        {
            impactVolume = m_PrevVelocity / 650;
        }

        // When the squared angular speed falls below 75% of last frame's value, this replaces the
        // linear result. Example: previous 4 and now 1.5 give 0.75, which the clamp cuts to 0.5; a
        // full stop at 0 gives no sound.
        if (m_Rigidbody.angularVelocity.sqrMagnitude < m_PrevAngularVelocity * 0.75f && m_PrevAngularVelocity > 1)
        {
            impactVolume = m_Rigidbody.angularVelocity.sqrMagnitude / 2;
        }
        impactVolume = Mathf.Clamp(impactVolume, 0, 0.5f);
        if (impactVolume != 0)
        {
            FabricManagerExt.Instance.PlaySFX_2D(FabricManagerExt.SoundEvent.bob_ob_crate_impact);
            FabricManagerExt.Instance.ChangeVolume(FabricManagerExt.SoundEvent.bob_ob_crate_impact, impactVolume, null);
        }
        m_PrevAngularVelocity = m_Rigidbody.angularVelocity.sqrMagnitude;
        m_PrevVelocity = m_Rigidbody.velocity.sqrMagnitude;
    }
    #region ART

    [System.Serializable]
    public class Art
    {
        public Animation    m_Animation;        // Main animation
        public AnimationClip m_SuckedIn;         // Sent in small laser

    }
    #endregion
}
