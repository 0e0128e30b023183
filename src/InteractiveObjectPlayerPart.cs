using UnityEngine;

public class InteractiveObjectPlayerPart : InteractiveObjectBase
{
    /// <summary>
    /// When added, the part becomes a kinematic trigger pinned at i_Position; passing false
    /// restores gravity and a solid collider.
    /// </summary>
    public void SetStuckToPressurePlate(PressurePlate i_PressurePlate, Vector3 i_Position, bool i_AddedToPlate)
    {
        
        // Turn on trigger collider 
        collider.isTrigger = i_AddedToPlate;
        
        // Turn on rigidbody
        m_Rigidbody.useGravity       = !i_AddedToPlate;
        m_Rigidbody.isKinematic      = i_AddedToPlate;
        
        // Make sure the object is in the middle of the pressure plate
        m_Transform.position = i_Position;

        // The physics update is off while on the plate
        b_Inactive = i_AddedToPlate;

    }
}
