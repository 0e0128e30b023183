/*
 * Collects the Turbine components under m_TurbineParent at Awake and toggles them all together,
 * counting each toggle for ObjectivesManager. It also counts the objects inside turbines, so the
 * fan sound starts on entry and stops once the count drops to zero or below.
 */
using UnityEngine;

public class TurbineManager : BaseManager
{
    
    public GameObject m_TurbineParent;
	
	[Header("Easing parameters")]
	public float m_WindFactorHigh = 1.1f;
	public float m_WindFactorLow = 0.85f;
	public float m_WindMaxLowForce = 25.0f;
	public float m_WindMinLowForce = 8.00f;
	public float m_WindMaxHighForce = 60.0f;
	public float m_WindMinHighForce = 20.0f;
	public float m_TurbinePowerLow = 1.0f;
	public float m_TurbinePowerHigh = 2.0f;
    
    private int m_ObjectInTurbine;
    private Turbine[] m_Turbines;
    private static TurbineManager m_Instance;

    protected override void OnDestroy()
    {
        base.OnDestroy();
        m_TurbineParent = null;
    }

    protected override void Awake()
    {
		base.Awake();
		m_Instance = this;
		// m_TurbineParent must be assigned before Awake; only the active Turbine children present
		// at this point are switched later.
		m_Turbines = m_TurbineParent.GetComponentsInChildren<Turbine>();
    }

    public void SwitchAllTurbines()
    {
        bool turbineState = false;
        ObjectivesManager.Instance.m_NbTimesTurbinesClicked++;
        foreach(Turbine turbine in m_Turbines)
        {
            turbine.SwitchOnOff();
            turbineState |= turbine.b_SwitchedOn;
        }
    }
	
	public void PlayerEnteredTurbine()
	{
		m_ObjectInTurbine++;
		// The sound plays on every entry that leaves the count positive, not only the first entry.
		if(m_ObjectInTurbine > 0)
		{
			FabricManagerExt.Instance.PlaySFX_2D(FabricManagerExt.SoundEvent.bob_ob_fan);
		}
	}
	
	public void PlayerExitedTurbine()
	{
		m_ObjectInTurbine--;
		if(m_ObjectInTurbine <= 0)
		{
			FabricManagerExt.Instance.StopSFX_2D(FabricManagerExt.SoundEvent.bob_ob_fan);
		}
	}
    
    public static TurbineManager Instance{
        get{return m_Instance;}
    }

}
