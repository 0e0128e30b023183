using UnityEngine;

/// <summary>
/// A fan whose trigger is its wind zone: while switched on it pushes the bodies inside along its up
/// axis, with TurbineManager's low or high wind force.
/// </summary>
public class Turbine : MonoBehaviour
{
	public bool b_SwitchedOn = true;
	public bool m_HighPower;
	public GameObject m_Wind;

	public void SwitchOnOff()
	{
		b_SwitchedOn = !b_SwitchedOn;
		if (m_Wind)
			m_Wind.SetActive(b_SwitchedOn);
	}

	void OnTriggerEnter(Collider i_Collider)
	{
		if (i_Collider.GetComponent<InteractiveObjectPlayer>())
			TurbineManager.Instance.PlayerEnteredTurbine();
	}

	void OnTriggerExit(Collider i_Collider)
	{
		if (i_Collider.GetComponent<InteractiveObjectPlayer>())
			TurbineManager.Instance.PlayerExitedTurbine();
	}

	void OnTriggerStay(Collider i_Collider)
	{
		if (!b_SwitchedOn || !i_Collider.rigidbody)
			return;
		TurbineManager l_Manager = TurbineManager.Instance;
		float l_Force = m_HighPower ? l_Manager.m_WindMaxHighForce * l_Manager.m_TurbinePowerHigh : l_Manager.m_WindMaxLowForce * l_Manager.m_TurbinePowerLow;
		i_Collider.rigidbody.velocity += transform.up * l_Force * Time.deltaTime;
	}
}
