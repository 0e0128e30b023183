/*
 * Exposes, through a static instance, the low-quality flag that ShaderManager reads. The inspector
 * cheat flags can force the flag on or off when the object awakes.
 */
using UnityEngine;

public class QualityManager : BaseManager
{
    public bool bCheatLowMode = false;
    public bool bCheatHighMode = false;
    
    private bool bLowMode;
    private static QualityManager m_Instance;

    protected override void Awake()
    {
        base.Awake();

        // Each Awake overwrites the static, so the last instance to awake is the one returned by
        // Instance.
        m_Instance = this;
        bLowMode = false;

        if (bCheatLowMode)
        {
            bLowMode = true;
        }
        else if (bCheatHighMode)
        {
            bLowMode = false;
        }
    }

    public bool LowMode
    {
        get { return bLowMode; }
    }

    public static QualityManager Instance{
        get{return m_Instance;}
    }

}
