using UnityEngine;

/// <summary>
/// Component on every popup prefab. PopupManager stacks it; a small state machine runs it from INTRO
/// to ACTIVE to OUT. A popup that enters OUT hands itself to PopupManager once and is destroyed.
/// </summary>
public class BasePopup : MonoBehaviour
{
    public enum STATE
    {
        INTRO,
        ACTIVE,
        OUT
    }

    /// <summary>
    /// Calls the Enter method of a state when it is set and its Update method every frame.
    /// </summary>
    public class StateMachine
    {
        private readonly Callback[] m_Enter;
        private readonly Callback[] m_Update;
        private int m_State = -1;

        public StateMachine(Callback[] i_Enter, Callback[] i_Update)
        {
            m_Enter = i_Enter;
            m_Update = i_Update;
        }

        public void SetState(int i_State)
        {
            m_State = i_State;
            m_Enter[i_State]();
        }

        public void Update()
        {
            if (m_State >= 0)
            {
                m_Update[m_State]();
            }
        }
    }

    [HideInInspector]
    public GameObject m_RefGameObject;
    [HideInInspector]
    public Transform m_Transform;
    [HideInInspector]
    public int m_Priority;
    [HideInInspector]
    public bool m_OnlyMe;
    /// <summary>
    /// Z gap this popup takes in the stack, and the camera shift it adds.
    /// </summary>
    public float m_DepthPopup = 2.0f;

    protected StateMachine m_ScreenStateMachine;

    // Set once the popup is handed to PopupManager.HidePopup, so it is never handed twice.
    private bool m_Leaving = false;
    // Called once the popup has left the stack (see Close).
    private Callback m_CloseCallback = null;

    protected virtual void Awake()
    {
        m_RefGameObject = gameObject;
        m_Transform = transform;
        m_ScreenStateMachine = new StateMachine(
            new Callback[] { StateIntroEnter, StateActiveEnter, StateOutEnter },
            new Callback[] { StateIntroUpdate, StateActiveUpdate, StateOutUpdate });
        m_ScreenStateMachine.SetState((int)STATE.INTRO);
    }

    protected virtual void Update()
    {
        m_ScreenStateMachine.Update();
    }

    protected virtual void StateIntroEnter()
    {
    }

    /// <summary>
    /// No intro animation: the popup becomes active on its first frame.
    /// </summary>
    protected virtual void StateIntroUpdate()
    {
        m_ScreenStateMachine.SetState((int)STATE.ACTIVE);
    }

    protected virtual void StateActiveEnter()
    {
    }

    protected virtual void StateActiveUpdate()
    {
    }

    /// <summary>
    /// Leaving: hands the popup to PopupManager (unless PopupManager already removed it) and
    /// destroys it.
    /// </summary>
    protected virtual void StateOutEnter()
    {
        if (!m_Leaving)
        {
            m_Leaving = true;
            PopupManager.Instance.HidePopup(this);
        }
        Destroy(gameObject);
    }

    protected virtual void StateOutUpdate()
    {
    }

    /// <summary>
    /// Receives the info payload of ShowGenericPopup. Popups that take info override it.
    /// </summary>
    public virtual void SetInfoPopup(PopupManager.SetInfoPopup i_Info)
    {
    }

    public void SetLayerScreen(string i_LayerName)
    {
        m_RefGameObject.SetLayerRecursively(LayerMask.NameToLayer(i_LayerName));
    }

    /// <summary>
    /// Called by PopupManager after it removed the popup from its stack. Starts the exit if the
    /// popup was not already leaving, then runs the close callback: a popup shown from it is
    /// queued by PopupManager and shown after this one has gone.
    /// </summary>
    public void HidePopup()
    {
        if (!m_Leaving)
        {
            m_Leaving = true;
            m_ScreenStateMachine.SetState((int)STATE.OUT);
        }

        Callback callback = m_CloseCallback;
        m_CloseCallback = null;
        if (callback != null)
        {
            callback();
        }
    }

    /// <summary>
    /// Closes the popup (OUT); i_Callback runs once it has left the stack.
    /// </summary>
    protected void Close(Callback i_Callback)
    {
        m_CloseCallback = i_Callback;
        m_ScreenStateMachine.SetState((int)STATE.OUT);
    }
}
