/*
 * Turkey object that reacts to lasers, giant crates and touches. EnteredLaser makes it kinematic
 * and inactive, and LateUpdate draws it toward the laser entry point until the hold time ends or
 * the laser turns off. ExitLaser then bounces it away and clears the inactive flag 0.3 s later. A
 * giant crate moving toward it stuns it, with LateUpdate zeroing its velocities until StopStunned
 * runs. Contact with the player, player parts or other turkeys plays a touch animation and a
 * feather effect.
 */
using UnityEngine;

public class InteractiveObjectTurkey : InteractiveObjectBase
{
    public bool                 m_GoodTurkey;
    public CovertonAnimController m_AnimController;
    public float                m_TimeStuckInLaser   = 5.0f;
    public float                m_TimeStunnedByCrate = 3.0f;
    public Art                  m_Art;

    /// <summary>
    /// Set by EnteredLaser and used by LateUpdate and ExitLaser while m_StuckInLaser is true.
    /// </summary>
    [HideInInspector]
    public InteractiveObjectLaser m_LaserStuckIn;
    private bool                m_StuckInLaser;
    private bool                m_Stunned;
    private bool                m_PreviousPlayerState;
    private float               m_StuckTime;
    /// <summary>
    /// Fetched in CustomStart from the turkey's own GameObject; ExitLaser sets its m_KeepStraight
    /// flag.
    /// </summary>
    private KeepBodyStraight    m_BodyStraight;
    private float               m_BounceAfterLaser;
    private Vector3             m_LaserEnterPoint;
    protected override void CustomStart()
    {
        base.CustomStart();
        m_BodyStraight = m_Transform.gameObject.GetComponent<KeepBodyStraight>();
    }
    void LateUpdate()
    {
        // Keep position inside the laser
        if( m_StuckInLaser )
        {
            // Covers 5 times deltaTime of the remaining distance each frame, about 8% at 60 fps,
            // so the turkey eases toward the entry point rather than snapping to it.
            m_Transform.position = Vector3.Lerp( m_Transform.position, m_LaserEnterPoint, 5.0f* Time.deltaTime );
            // Ends the hold after m_TimeStuckInLaser seconds, 5 by default, or as soon as the
            // laser reports that it is inactive.
            if (Time.time - m_StuckTime >= m_TimeStuckInLaser || ! m_LaserStuckIn.IsActive())
            {
                ExitLaser();
            }
        }
        
        // Stay put
        if( m_Stunned )
        {
            // Zeroed every frame for as long as the stun lasts, so the turkey stays where the
            // crate stopped it.
            m_Rigidbody.velocity        = Vector3.zero;
            m_Rigidbody.angularVelocity = Vector3.zero;
        }
    }

    protected override void OnTriggerEnter( Collider i_Collider )
    {
        base.OnTriggerEnter( i_Collider );
        // Get the component
        InteractiveObjectBase collisionInteractiveObject = i_Collider.GetComponent<InteractiveObjectBase>();
        
        // Did we enter in collision with an object ?
        if( collisionInteractiveObject && collisionInteractiveObject.IsActive() )
        {
            // Only the crate's BoxCollider counts, and only while the crate moves faster than 2
            // units per second.
            if (collisionInteractiveObject.m_TypeID == IOType.GiantCrate)
            {
                StunningObject stunningObject = i_Collider.GetComponent<StunningObject>();
                if (stunningObject)
                {
                    if (i_Collider as BoxCollider != null)
                    {
                        if (i_Collider.rigidbody.velocity.magnitude > 2.0f)
                        {
                            // Projecting the turkey's offset onto the crate's heading gives how
                            // far the turkey is ahead of the crate's centre. Projecting
                            // bounds.extents onto the absolute heading gives the crate's half-size
                            // along that heading. Example: extents (1,1,1) moving along +x give 1,
                            // so a turkey 1.5 ahead is stunned and one 0.5 ahead is not.
                            Vector3 crateDirection     = i_Collider.rigidbody.velocity.normalized;
                            Vector3 turkeyRelativePos = m_Transform.position - i_Collider.transform.position;
                            // This is the distance of the turkey ahead of the crate centre along
                            // its motion.
                            float distanceAhead = Vector3.Dot(turkeyRelativePos, crateDirection);
                            
                            // The turkey is in front of the giant crate
                            if (distanceAhead > 0)
                            {
                                // the turkey is in the path of the crate
                                if (distanceAhead > Vector3.Dot(i_Collider.bounds.extents, new Vector3(Mathf.Abs(crateDirection.x), Mathf.Abs(crateDirection.y), Mathf.Abs(crateDirection.z))))
                                {
                                    ContactWithStunningObject(i_Collider.rigidbody.velocity, stunningObject.m_StunTime);
                                }
                            }
                        }
                    }
                }
            }
            
            // Turkey Player touch
            else if (collisionInteractiveObject.m_TypeID == IOType.PlayerComparator || collisionInteractiveObject.m_TypeID == IOType.PlayerPart || collisionInteractiveObject.m_TypeID == IOType.Turkey)
            {
                // Player parts and other turkeys get the touch animation and feathers, but only
                // the player comparator also plays the hit sound.
                m_AnimController.TouchBob();
                
                // Feather FX      
                PoolManager.Instance.GetObjectForType(RefManager.Instance.m_FeatherDropFX.name, m_Transform.position, CameraController.Instance.transform.rotation, true);

                if (collisionInteractiveObject.m_TypeID == IOType.PlayerComparator)
                {
                    FabricManagerExt.Instance.PlaySFX_2D(FabricManagerExt.SoundEvent.bob_turky_hit);
                }
            }
            else if (collisionInteractiveObject.m_TypeID == IOType.Coverton || collisionInteractiveObject.m_TypeID == IOType.Ejector)
            {
                // Feather FX      
                PoolManager.Instance.GetObjectForType(RefManager.Instance.m_FeatherDropFX.name, m_Transform.position, CameraController.Instance.transform.rotation, true);
            }
        }
        // Runs for every collider, whether or not it carries an InteractiveObjectBase.
        CheckBounce(i_Collider.gameObject);
    }
    /// <summary>
    /// While a player or player part stays in the trigger, the touch animation is requested on
    /// every stay callback. Turkeys, feathers and sounds are handled only on enter.
    /// </summary>
    protected override void OnTriggerStay(Collider i_Collider)
    {
        base.OnTriggerStay(i_Collider);
        // Get the component
        InteractiveObjectBase collisionInteractiveObject = i_Collider.GetComponent<InteractiveObjectBase>();

        // Did we enter in collision with an object ?
        if (collisionInteractiveObject && collisionInteractiveObject.IsActive())
        {
            // Turkey Player touch
            if (collisionInteractiveObject.m_TypeID == IOType.PlayerComparator || collisionInteractiveObject.m_TypeID == IOType.PlayerPart)
            {
                m_AnimController.TouchBob();
            }
        }
        CheckBounce(i_Collider.gameObject);
    }
    /// <summary>
    /// Stores i_BounceForce for ExitLaser. The entry point is the spot on the laser collider's
    /// bounds closest to the turkey, and LateUpdate keeps pulling the turkey toward it.
    /// </summary>
    public void EnteredLaser(InteractiveObjectLaser i_Laser, float i_BounceForce)
    {
        m_StuckTime         = Time.time;
        m_StuckInLaser      = true;
        m_LaserStuckIn       = i_Laser;
        m_BounceAfterLaser  = i_BounceForce;
        m_LaserEnterPoint   = m_LaserStuckIn.collider.ClosestPointOnBounds(m_Transform.position);
        m_AnimController.SetHurt();
        b_Inactive = true;
        m_Rigidbody.isKinematic = true;
        
        // Feather FX      
        PoolManager.Instance.GetObjectForType(RefManager.Instance.m_FeatherDropFX.name, m_Transform.position, CameraController.Instance.transform.rotation, true);
    }
    
    /// <summary>
    /// Makes the rigidbody dynamic again before BounceAway pushes along the turkey's up axis with
    /// the stored force. b_Inactive stays true until ResetActive runs 0.3 s later.
    /// </summary>
    private void ExitLaser()
    {
        m_StuckInLaser          = false;
        m_StuckTime             = 0;
        m_Rigidbody.isKinematic     = false;
        m_BodyStraight.m_KeepStraight = true;
        m_BouncedObject.BounceAway( m_BounceAfterLaser, m_Transform.up );
        m_Art.m_LaserStatic.Play(m_Art.m_LaserStaticOut);
        m_Art.m_LaserRepulse.SetActive(true);
        m_LaserStuckIn.PlayLaserHit(m_LaserEnterPoint);
        Invoke("ResetActive", 0.3f);
    }
    
    /// <summary>
    /// The stun lasts m_TimeStunnedByCrate seconds, 3 by default, through a delayed StopStunned. A
    /// second hit during a stun queues another StopStunned, and the first one to fire ends the
    /// stun.
    /// </summary>
    private void ContactWithStunningObject(Vector3 i_Direction, float i_Time)
    {
        b_Inactive = true;
        m_Stunned = true;

        Invoke("StopStunned", m_TimeStunnedByCrate);
    }
    
    private void StopStunned()
    {
        b_Inactive = false;
        m_Stunned = false;
    }
    void ResetActive()
    {
        b_Inactive = false;
    }

    /// <summary>
    /// Does not call the base reaction: it only plays the laser-static intro and hides the repulse
    /// object, which ExitLaser shows again.
    /// </summary>
    public override void Lasered()
    {
        m_Art.m_LaserStatic.Play(m_Art.m_LaserStaticIn);
        m_Art.m_LaserRepulse.SetActive(false);
    }
    #region ART

    [System.Serializable]
    public class Art
    {
        public Animation    m_LaserStatic;
        public AnimationClip m_LaserStaticIn;
        public AnimationClip m_LaserStaticOut;
        public GameObject   m_LaserRepulse;
    }
    #endregion
}
