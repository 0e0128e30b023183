/*
 * Paired teleporter: an object with WormholeEnter that stays in this trigger is passed to
 * m_SpawnConnection, which moves it to its spawn point and queues it. Each Update, the receiving
 * side releases at most one queued object and then waits 0.5 s, through WaitForSpawn, before
 * releasing the next. A released object stays in a just-spawned list for 0.5 s. Both ends check
 * ContainsObject, so a queued or just-spawned object is not sent straight back.
 */
using System.Collections.Generic;
using UnityEngine;

public class InteractiveObjectWormhole : InteractiveObjectBase
{
    public Transform                        m_SpawnPoint;
    public InteractiveObjectWormhole        m_SpawnConnection;
    public GameObject                       m_ObjectEnteredAnim;
    
    
    private List< WormholeEnter >           m_ObjsToSpawn   = new List< WormholeEnter >();
    /// <summary>
    /// Parallel to m_TimeSinceSpawn: entry i there is the time entry i here was released, so the
    /// two lists are always added to and removed from together.
    /// </summary>
    private List< WormholeEnter >           m_ObjsJustSpawned  = new List< WormholeEnter >();     // Objects just spawn dont count as entering trigger
    private List< float >                   m_TimeSinceSpawn = new List<float>();   
    private bool                            m_WaitForSpawn;


    void Update()
    {
        for (int i = 0; i < m_ObjsToSpawn.Count; ++i )
        {
            if (!m_WaitForSpawn)
            {
                m_ObjsToSpawn[i].ExitWormhole();
                m_ObjsJustSpawned.Add(m_ObjsToSpawn[i]);
                m_TimeSinceSpawn.Add(Time.time);
                m_ObjsToSpawn.RemoveAt(i);
                
                // The flag blocks the rest of this loop and later frames until WaitForSpawn clears
                // it 0.5 s later.
                m_WaitForSpawn = true;
                Invoke("WaitForSpawn", 0.5f );
            }
        }
        
        for (int i = 0; i < m_ObjsJustSpawned.Count; ++i)
        {
            if (Time.time - m_TimeSinceSpawn[i] > 0.5f )
            {
                m_ObjsJustSpawned.RemoveAt(i);
                m_TimeSinceSpawn.RemoveAt(i);
            }
        }
    }
    protected override void OnTriggerStay( Collider i_Collider )
    {
        // Sends an object only when neither this wormhole nor its connection holds it, so an
        // object that has just arrived and sits in the exit trigger is ignored.
        if (IsActive())
        {
            base.OnTriggerEnter( i_Collider );
            // Get the component
            WormholeEnter wormholeEnter = i_Collider.GetComponent<WormholeEnter>();

            // Did we enter in collision with an object ?
            if( wormholeEnter && ! m_SpawnConnection.ContainsObject( wormholeEnter ) && ! ContainsObject( wormholeEnter ) ) 
            {
                m_ObjectEnteredAnim.SetActive(true);
                m_SpawnConnection.SendObject( wormholeEnter );
                FabricManagerExt.Instance.PlaySFX_2D(FabricManagerExt.SoundEvent.bob_ob_portal);
            }
        }
    }
    
    public void SendObject( WormholeEnter i_EnteredObj )
    {
        m_ObjectEnteredAnim.SetActive( true );
        i_EnteredObj.EnterWormhole( m_SpawnPoint.position );
        m_ObjsToSpawn.Add( i_EnteredObj );
    }
    
    public bool ContainsObject( WormholeEnter i_EnteredObj )
    {
        return m_ObjsToSpawn.Contains( i_EnteredObj ) || m_ObjsJustSpawned.Contains( i_EnteredObj );
    }

    private void WaitForSpawn()
    {
        m_WaitForSpawn = false;
    }

    /// <summary>
    /// Both wormholes of a pair sum the same two positions, so they draw the same colour. Example:
    /// positions (10,0,0) and (4,6,0) give (0.7,0.3), so the sphere colour is (0.7,0.3,1).
    /// </summary>
    private void OnDrawGizmos()
    {
        if( m_SpawnPoint && m_SpawnConnection )
        {
            // Calculate color
            Vector3 color = ( transform.position + m_SpawnConnection.transform.position )/20.0f;
            Gizmos.color = new Color( Mathf.Abs( color.x ), Mathf.Abs( color.y ), 1.0f, 1.0f );
            Gizmos.DrawSphere( m_SpawnPoint.position, 0.3f );
        }
    }
}
