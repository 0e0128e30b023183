// Stand-in for EZ GUI's UIButton (the UI plug-in's button): control state. Nothing is drawn or touched.
using UnityEngine;

public class UIButton : MonoBehaviour
{
	public enum CONTROL_STATE
	{
		NORMAL,
		ACTIVE,
		DISABLED
	}

	CONTROL_STATE m_State = CONTROL_STATE.NORMAL;

	public CONTROL_STATE controlState
	{
		get { return m_State; }
	}

	// A disabled button shows the DISABLED state; enabling it returns it to NORMAL.
	public bool controlIsEnabled
	{
		get { return m_State != CONTROL_STATE.DISABLED; }
		set { SetControlState(value ? CONTROL_STATE.NORMAL : CONTROL_STATE.DISABLED); }
	}

	public void SetControlState(CONTROL_STATE s)
	{
		m_State = s;
	}
}
