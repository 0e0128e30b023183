using UnityEngine;

/// <summary>
/// Keeps the body upright against gravity, which turns with the camera, while m_KeepStraight is set.
/// </summary>
public class KeepBodyStraight : MonoBehaviour
{
	public bool m_KeepStraight = true;

	void FixedUpdate()
	{
		Vector3 l_Up = -Physics.gravity;
		if (!m_KeepStraight || l_Up.sqrMagnitude < 0.0001f)
			return;
		// A turn of a about z carries (0,1) to (-sin a, cos a).
		float l_Angle = (float)(System.Math.Atan2(-l_Up.x, l_Up.y) * 180.0 / System.Math.PI);
		transform.rotation = Quaternion.Euler(0f, 0f, l_Angle);
		if (rigidbody)
			rigidbody.angularVelocity = Vector3.zero;
	}
}
