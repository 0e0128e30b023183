// Stand-in for EZ GUI's UIButton (the UI plug-in's button): control state, and a tap that calls
// methodToInvoke on scriptWithMethodToInvoke by name, as the plug-in does. Nothing is drawn or touched.
using System.Reflection;
using UnityEngine;

public class UIButton : MonoBehaviour
{
	public enum CONTROL_STATE
	{
		NORMAL,
		ACTIVE,
		DISABLED
	}

	public MonoBehaviour scriptWithMethodToInvoke;
	public string methodToInvoke = string.Empty;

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

	// What a player's tap does: nothing while disabled, else the wired method is called at once.
	public void Tap()
	{
		if (!controlIsEnabled || scriptWithMethodToInvoke == null || string.IsNullOrEmpty(methodToInvoke))
			return;
		MethodInfo method = scriptWithMethodToInvoke.GetType().GetMethod(methodToInvoke,
			BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, System.Type.EmptyTypes, null);
		if (method == null)
		{
			Debug.LogWarning("UIButton: no method " + methodToInvoke + " on " + scriptWithMethodToInvoke.GetType().Name);
			return;
		}
		method.Invoke(scriptWithMethodToInvoke, BindingFlags.DoNotWrapExceptions, null, null, null);
	}
}
