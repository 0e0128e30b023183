using UnityEngine;

/// <summary>
/// Marks a giant crate that stuns a creature or turkey it hits fast enough.
/// </summary>
public class StunningObject : MonoBehaviour
{
	public float m_StunTime = 3f;
}
