using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using BriteLix;

/// <summary>
/// Stack of popups ordered by priority, with the list end on top. Each popup sits at its own z in
/// front of the popup camera, and the camera rig moves by each popup's depth so all of them stay in
/// view. Requests that arrive while another is processed are queued.
/// </summary>
public class PopupManager : MonoBehaviour
{
    #region Constants

    /// <summary>
    /// Z of the bottom popup. Start also shifts the camera rig by this amount before any popup
    /// exists.
    /// </summary>
    private const float m_DepthBaseCam = -10;
    private const int m_PriorityDefault = 0;

    #endregion

    #region ReferenceToObject

    public Camera m_CameraPopup;
    public Camera m_CameraPopupCollision;
    public GameObject m_PopupLayerList;

    #endregion

    #region Variables

    [HideInInspector]
    public BasePopup m_CurrentPopup;
    [HideInInspector]
    public int m_HighestPriority;
    public List<BasePopup> m_ListPopup = new List<BasePopup>();
    private GameObject m_PrefabPopup;
    private GameObject m_InstancePopup;
    private BasePopup m_ScriptPopup;
    private Transform m_CameraTransform;
    private Vector3 m_VectorMovePosition = Vector3.zero;
    private static PopupManager s_Instance;
    private List<InfoAddPopup> m_ListInfoAddPopup;
    private List<BasePopup> m_ListHidePopup;
    private bool m_PopupProcessing;

    #endregion

    #region Initialization

    public static PopupManager Instance
    {
        get { return s_Instance; }
    }

    private void OnDestroy()
    {
        m_ListPopup.Clear();
        m_CameraPopup = null;
        m_CameraPopupCollision = null;
        m_PopupLayerList = null;
        m_CurrentPopup = null;
        m_PrefabPopup = null;
        m_InstancePopup = null;
        m_ScriptPopup = null;
        m_CameraTransform = null;
        m_ListInfoAddPopup = null;
        m_ListHidePopup = null;

        if (s_Instance == this)
            s_Instance = null;
    }

    void Awake()
    {
        if (s_Instance == null)
        {
            s_Instance = this;
        }
        else
        {
            // Destroy takes effect at the end of the frame, so this duplicate still runs the rest
            // of Awake.
            Destroy(this.gameObject);
        }

        transform.position = new Vector3(10000, 0, 0);
        // Depth moves are applied to the popup camera's parent, so the popup camera must have one.
        m_CameraTransform = m_CameraPopup.transform.parent;
        m_ListInfoAddPopup = new List<InfoAddPopup>();
        m_ListHidePopup = new List<BasePopup>();
        m_PopupProcessing = false;
    }

    #endregion

    #region MonoBehaviour METHOD

    void Start()
    {
        // With -10, the rig moves 10 toward +z and both far clip planes shrink by 10.
        SetCamera(m_DepthBaseCam);
        // Popup sounds requested before Start are skipped, because m_AudioManager is still null.
        m_AudioManager = FabricManagerExt.Instance;
    }

    void Update()
    {
    }

    #endregion

    #region PopupManager METHOD

    /// <summary>
    /// Show Popup.
    /// </summary>
    /// <param name="i_Popup">"Popup" that show. Do not to use "None".</param>
    public void ShowPopup(ApplicationConfig.POPUP i_Popup)
    {
        // Using the current highest priority places the new popup on top of the stack.
        ShowPopup(i_Popup, m_HighestPriority, false, null);
    }

    /// <summary>
    /// Show Popup.
    /// </summary>
    /// <param name="i_Popup">"Popup" that show. Do not to use "None".</param>
    /// <param name="i_CallbackAddPopup">Callback execute after instance "popup".</param>
    public void ShowPopup(ApplicationConfig.POPUP i_Popup, Callback<BasePopup> i_CallbackAddPopup)
    {
        ShowPopup(i_Popup, m_HighestPriority, false, i_CallbackAddPopup);
    }

    /// <summary>
    /// Show Popup.
    /// </summary>
    /// <param name="i_Popup">"Popup" that show. Do not to use "None".</param>
    /// <param name="i_Priority">"Priority" of the display "popup". Higher priority, ignore "popups" of less priority that are shown above.</param>
    /// <param name="i_OnlyMe">Ignore other popups.</param>
    /// <param name="i_CallbackAddPopup">Callback execute after instance "popup".</param>
    public void ShowPopup(ApplicationConfig.POPUP i_Popup, int i_Priority, bool i_OnlyMe = false, Callback<BasePopup> i_CallbackAddPopup = null)
    {
        // m_PopupProcessing serializes the work. A show requested during processing, for example
        // from a popup callback, is queued and run by ProcessPopupWaiting once the current step
        // ends.
        if (!m_PopupProcessing)
        {
            m_PopupProcessing = true;
            ShowPopupSync(i_Popup, i_Priority, null, i_OnlyMe, i_CallbackAddPopup);
        }
        else
        {
            InfoAddPopup info = new InfoAddPopup(i_Popup, i_Priority, null, i_OnlyMe, i_CallbackAddPopup);
            m_ListInfoAddPopup.Add(info);
        }
        PlayPopupIn();
    }

    /// <summary>
    /// Show Popup.
    /// </summary>
    /// <param name="i_Popup">"Popup" that show. Do not to use "None".</param>
    /// <param name="i_info">Class to fill information about popup.</param>
    public void ShowGenericPopup(ApplicationConfig.POPUP i_Popup, SetInfoPopup i_info)
    {
        ShowGenericPopup(i_Popup, m_HighestPriority, i_info, false, null);
    }

    /// <summary>
    /// Show Popup.
    /// </summary>
    /// <param name="i_Popup">"Popup" that show. Do not to use "None".</param>
    /// <param name="i_Priority">"Priority" of the display "popup". Higher priority, ignore "popups" of less priority that are shown above.</param>
    /// <param name="i_OnlyMe">Ignore other popups.</param>
    /// <param name="i_CallbackAddPopup">Callback execute after instance "popup".</param>
    /// <param name="i_info">Class to fill information about popup.</param>
    public void ShowGenericPopup(ApplicationConfig.POPUP i_Popup, int i_Priority, SetInfoPopup i_info, bool i_OnlyMe = false, Callback<BasePopup> i_CallbackAddPopup = null)
    {
        if (!m_PopupProcessing)
        {
            m_PopupProcessing = true;
            ShowPopupSync(i_Popup, i_Priority, i_info, i_OnlyMe, i_CallbackAddPopup);
        }
        else
        {
            InfoAddPopup info = new InfoAddPopup(i_Popup, i_Priority, i_info, i_OnlyMe, i_CallbackAddPopup);
            m_ListInfoAddPopup.Add(info);
        }
        PlayPopupIn();
    }

    /// <summary>
    /// Hide Popup.
    /// </summary>
    /// <param name="i_Popup">Popup that get of GameObject "Screen".</param>
    public void HidePopup(BasePopup i_Popup)
    {
        // Hides follow the same queuing as shows, but queued shows are always drained before
        // queued hides.
        if (!m_PopupProcessing)
        {
            m_PopupProcessing = true;
            HidePopupSync(i_Popup);
        }
        else
        {
            m_ListHidePopup.Add(i_Popup);
        }
        PlayPopupOut();
    }

    /// <summary>
    /// Find a "Popup" displayed.
    /// </summary>
    /// <param name="i_Popup">"Popup" searched.</param>
    /// <returns>"popup" found, otherwise null.</returns>
    public BasePopup FindPopup(ApplicationConfig.POPUP i_Popup)
    {
        // Matches by name prefix, relying on ShowPopupSync naming each instance after its enum
        // value. Find scans from the bottom, so the lowest match is returned.
        return m_ListPopup.Find((BasePopup p_Popup) =>
        {
            return p_Popup.m_RefGameObject.name.StartsWith(i_Popup.ToString());
        }
        );
    }

    #endregion

    #region Private METHOD

    private void PlayPopupIn()
    {

        if (m_AudioManager)
        {
            m_AudioManager.PlaySFX_2D(FabricManagerExt.SoundEvent.bob_UI_popup_in);
        }
    }

    private void PlayPopupOut()
    {
        if (m_AudioManager)
        {
            m_AudioManager.PlaySFX_2D(FabricManagerExt.SoundEvent.bob_UI_popup_out);
        }
    }
    
    FabricManagerExt m_AudioManager = null;

    /// <summary>
    /// Show Popup.
    /// </summary>
    /// <param name="i_Popup">"Popup" that show. Do not to use "None".</param>
    /// <param name="i_Priority">"Priority" of the display "popup". Higher priority, ignore "popups" of less priority that are shown above.</param>
    /// <param name="i_OnlyMe">Ignore other popups.</param>
    /// <param name="i_CallbackAddPopup">Callback execute after instance "popup".</param>
    /// <param name="i_info">Class to fill information about popup.</param>
    private void ShowPopupSync(ApplicationConfig.POPUP i_Popup, int i_Priority, SetInfoPopup i_info, bool i_OnlyMe = false, Callback<BasePopup> i_CallbackAddPopup = null)
    {
        // The first popup on an empty stack takes input away from the regular UI cameras.
        if (m_ListPopup.Count <= 0)
        {
            InitPopupDisplay();
        }

        // The prefab must exist at Resources/Popups/<enum name> and carry a BasePopup component.
        m_PrefabPopup = Resources.Load("Popups/" + i_Popup.ToString()) as GameObject;
        m_InstancePopup = Instantiate(m_PrefabPopup) as GameObject;
        m_InstancePopup.name = i_Popup.ToString();
        m_ScriptPopup = m_InstancePopup.GetComponent<BasePopup>();
        m_ScriptPopup.m_Transform.parent = m_PopupLayerList.transform;
        m_ScriptPopup.m_Priority = i_Priority;
        m_ScriptPopup.m_OnlyMe = i_OnlyMe;

        AddPopup(m_ScriptPopup, i_Priority);
        // The list end may not be the new popup if it was inserted below a higher priority.
        m_CurrentPopup = m_ListPopup[m_ListPopup.Count - 1];
        SetVisibleOnlyMe();

        // The highest priority is only raised here. HidePopupSync lowers it again to the new top's
        // priority.
        if (i_Priority > m_HighestPriority)
        {
            m_HighestPriority = i_Priority;
        }

        m_PrefabPopup = null;
        m_InstancePopup = null;

        // The info and the callback are applied only after the popup is placed and layered.
        if (i_info != null)
        {
            m_ScriptPopup.SetInfoPopup(i_info);
        }

        if (i_CallbackAddPopup != null)
        {
            i_CallbackAddPopup(m_ScriptPopup);
        }

        // Handles one queued request. The Sync methods call back here until both queues are empty,
        // and only then is the flag cleared.
        ProcessPopupWaiting();
    }

    /// <summary>
    /// Hide Popup.
    /// </summary>
    /// <param name="i_Popup">Popup that get of GameObject "Screen".</param>
    private void HidePopupSync(BasePopup i_Popup)
    {
        // Popups after this index sit above it, closer to the camera.
        int _indexCurrent = m_ListPopup.FindIndex((BasePopup p_Popup) => { return p_Popup == i_Popup; });
        // Moving the popup to the NoCamera layer stops it from being drawn or hit before HidePopup
        // runs.
        i_Popup.m_RefGameObject.SetLayerRecursively(LayerMask.NameToLayer(ApplicationConfig.LAYER.NoCamera.ToString()));

        //Move those "popups" that are below the popup that remove
        for (int i = _indexCurrent + 1; i < m_ListPopup.Count; ++i)
        {
            // Closes the gap. With depths of 2 at z -10, -12 and -14, removing the first moves the
            // others to -10 and -12.
            SetPositionPopup(m_ListPopup[i].m_Transform.position.z + i_Popup.m_DepthPopup, m_ListPopup[i]);
        }

        // Reverses the rig move made when this popup was added.
        SetCamera(-1 * i_Popup.m_DepthPopup);

        m_ListPopup.Remove(i_Popup);
        int _countList = m_ListPopup.Count;

        //Not count of "popup"
        if (_countList > 0)
        {
            //It is removed the highest "popup" so set collider visible
            m_CurrentPopup = m_ListPopup[_countList - 1];
            m_HighestPriority = m_CurrentPopup.m_Priority;

            // After removal, the count equals the old index only if the removed popup was the top
            // one. Only then does the new top take the collision layer.
            if (_indexCurrent == m_ListPopup.Count)
            {
                SetLayerPopup(m_CurrentPopup);
            }
        }
        else
        {
            // Empty stack: drops the collision camera from slot 0 and restores the saved UI
            // cameras to their original slots.
            m_HighestPriority = m_PriorityDefault;
            UIManager.instance.RemoveCamera(0);
            EZCameraSettings info = null;

            for (int i = 0; i < UIManager.instance.m_ListCameraSettings.Count; ++i)
            {
                info = UIManager.instance.m_ListCameraSettings[i];
                UIManager.instance.AddCamera(info.camera, info.mask, info.rayDepth, i);
            }

            m_CurrentPopup = null;
            UIManager.instance.m_ListCameraSettings.Clear();
        }

        SetVisibleOnlyMe();

        //Execute popup code Enter
        i_Popup.HidePopup();
        // Runs after HidePopup so queued work sees the updated stack.
        ProcessPopupWaiting();
    }

    /// <summary>
    /// Init "popup" render.
    /// </summary>
    private void InitPopupDisplay()
    {
        // Walking backwards keeps the remaining indices valid while removing, and Insert(0) keeps
        // the original order: cameras [A,B,C] are saved as [A,B,C].
        for (int i = UIManager.instance.uiCameras.Length - 1; i >= 0; --i)
        {
            UIManager.instance.m_ListCameraSettings.Insert(0, UIManager.instance.uiCameras[i]);
            UIManager.instance.RemoveCamera(i);
        }
        // The popup camera draws nothing until SetVisibleOnlyMe picks a mask.
        m_CameraPopup.cullingMask = 0;

        // The collision camera becomes the only UI input camera, with unlimited ray depth, and it
        // hits only the PopupCollision layer.
        UIManager.instance.AddCamera(m_CameraPopupCollision, 1 << LayerMask.NameToLayer("PopupCollision"), float.PositiveInfinity, 0);
    }

    /// <summary>
    /// Add a new popup.
    /// </summary>
    /// <param name="i_CurrentPopup">Popup to added. Position to give SetCamera and SetLayerPopup.</param>
    /// <param name="i_Priority">"Priority" of the display "popup". Higher priority, above "popup" to be displayed.</param>
    private void AddPopup(BasePopup i_CurrentPopup, int i_Priority)
    {
        // The first popup sits at the base depth.
        if (m_ListPopup.Count <= 0)
        {
            SetCamera(i_CurrentPopup.m_DepthPopup);
            SetPositionPopup(m_DepthBaseCam, i_CurrentPopup);
            SetLayerPopup(i_CurrentPopup);

            m_ListPopup.Add(i_CurrentPopup);
        }
        else
        {
            // Equal priority also goes on top, so the latest of equals wins. The previous top is
            // moved to the display-only layer.
            if (i_Priority >= m_HighestPriority)
            {
                SetCamera(i_CurrentPopup.m_DepthPopup);
                SetPositionPopup(m_ListPopup[m_ListPopup.Count - 1].m_Transform.position.z - i_CurrentPopup.m_DepthPopup, i_CurrentPopup);
                SetLayerPopup(i_CurrentPopup, m_CurrentPopup);
                m_ListPopup.Add(i_CurrentPopup);
            }
            else
            {
                // A lower priority slides the popup beneath the higher ones.
                InsertPopup(i_CurrentPopup, i_Priority);
            }
        }
    }

    /// <summary>
    /// Insert a new popup.
    /// </summary>
    /// <param name="i_CurrentPopup">Popup to added. Position to give SetCamera and SetLayerPopup.</param>
    /// <param name="i_Priority">"Priority" of the display "popup". Higher priority, above "popup" to be displayed.</param>
    private void InsertPopup(BasePopup i_CurrentPopup, int i_Priority)
    {
        // Insertion point: the new popup goes below every popup of equal or higher priority.
        int _index = m_ListPopup.FindIndex((BasePopup p_Popup) => { return p_Popup.m_Priority >= i_Priority; });

        SetCamera(i_CurrentPopup.m_DepthPopup);

        // Pushes the popups at and above the index closer by the new popup's depth. With depths of
        // 2, z values of [-10,-12] become [-12,-14], and the new popup lands at -12 + 2 = -10.
        for (int i = m_ListPopup.Count - 1; i >= _index; --i)
        {
            SetPositionPopup(m_ListPopup[i].m_Transform.position.z - i_CurrentPopup.m_DepthPopup, m_ListPopup[i]);
        }

        BasePopup _BasePopup = m_ListPopup[_index];
        SetPositionPopup(_BasePopup.m_Transform.position.z + _BasePopup.m_DepthPopup, i_CurrentPopup);
        m_ListPopup.Insert(_index, i_CurrentPopup);
    }

    /// <summary>
    /// Set the position of the camera, so that only "popup" is displayed
    /// </summary>
    /// <param name="i_DepthPopup">Forward "depth" popup.</param>
    private void SetCamera(float i_DepthPopup)
    {
        // Moving the rig toward -z by the depth and lengthening the far plane by the same amount
        // keeps the far plane at the same world z. A negative depth reverses both.
        m_VectorMovePosition = m_CameraTransform.position;
        m_VectorMovePosition.z -= i_DepthPopup;

        m_CameraPopup.farClipPlane += i_DepthPopup;
        m_CameraPopupCollision.farClipPlane += i_DepthPopup;

        m_CameraTransform.position = m_VectorMovePosition;
    }

    /// <summary>
    /// Change the position of "popup".
    /// </summary>
    /// <param name="i_Position">New position popup.</param>
    /// <param name="i_Popup">Popup to move.</param>
    private void SetPositionPopup(float i_Position, BasePopup i_Popup)
    {
        // Popups take the rig's x and y, so only their z differs.
        m_VectorMovePosition = m_CameraTransform.position;
        m_VectorMovePosition.z = i_Position;

        i_Popup.m_Transform.position = m_VectorMovePosition;
    }

    /// <summary>
    /// Show the border pressed "popup" and to deactivate the collider of the "popup"
    /// </summary>
    /// <param name="i_CollisionPopup">Popup to eliminate the collider.</param>
    /// <param name="i_DisplayPopup">Popup to be displayed.</param>
    private void SetLayerPopup(BasePopup i_CollisionPopup, BasePopup i_DisplayPopup = null)
    {
        // The collision popup receives input. The display popup is only drawn.
        if (i_CollisionPopup != null)
        {
            i_CollisionPopup.SetLayerScreen(ApplicationConfig.LAYER.PopupCollision.ToString());
        }
        if (i_DisplayPopup != null)
        {
            i_DisplayPopup.SetLayerScreen(ApplicationConfig.LAYER.Popup.ToString());
        }
    }

    /// <summary>
    /// Show only what "popup" is specified there.
    /// </summary>
    private void SetVisibleOnlyMe()
    {
        // Mask 0 hides every popup on the Popup layer, which is every popup except the top one.
        if (m_CurrentPopup != null)
        {
            if (m_CurrentPopup.m_OnlyMe)
            {
                m_CameraPopup.cullingMask = 0;
            }
            else
            {
                m_CameraPopup.cullingMask = 1 << LayerMask.NameToLayer("Popup");
            }
        }

    }

    /// <summary>
    /// Queued shows are handled before queued hides, one item per call.
    /// </summary>
    private void ProcessPopupWaiting()
    {
        if (m_ListInfoAddPopup.Count > 0)
        {
            InfoAddPopup info = m_ListInfoAddPopup[0];
            m_ListInfoAddPopup.RemoveAt(0);
            ShowPopupSync(info.m_Popup, info.m_Priority, info.m_info, info.m_OnlyMe, info.m_CallbackAddPopup);
            return;
        }

        if (m_ListHidePopup.Count > 0)
        {
            BasePopup popup = m_ListHidePopup[0];
            m_ListHidePopup.RemoveAt(0);
            HidePopupSync(popup);
            return;
        }

        m_PopupProcessing = false;
    }

    #endregion

    #region Data Classes

    /// <summary>
    /// Snapshot of a ShowPopup or ShowGenericPopup call made while another request was being
    /// processed.
    /// </summary>
    public class InfoAddPopup
    {
        public ApplicationConfig.POPUP m_Popup = ApplicationConfig.POPUP.None;
        public int m_Priority;
        public SetInfoPopup m_info;
        public bool m_OnlyMe;
        public Callback<BasePopup> m_CallbackAddPopup;

        public InfoAddPopup(ApplicationConfig.POPUP i_Popup, int i_Priority, SetInfoPopup i_info, bool i_OnlyMe, Callback<BasePopup> i_CallbackAddPopup)
        {
            this.m_Popup = i_Popup;
            this.m_Priority = i_Priority;
            this.m_info = i_info;
            this.m_OnlyMe = i_OnlyMe;
            this.m_CallbackAddPopup = i_CallbackAddPopup;
        }
    }

    #endregion

    #region Classes SetInfoPopup

    /// <summary>
    /// Base class for "popup" of information.
    /// </summary>
    public abstract class SetInfoPopup
    {

    }

    /// <summary>
    /// Classe que tellenarla con la información del "pop up".
    /// </summary>
    public class SetInfoConfirm : SetInfoPopup
    {
        public string s_Title = null;
        public string s_Message = null;
        public Callback s_CallBackYes = null;
        public Callback s_CallBackNo = null;
        public string s_TextBtnYes = null;
        public string s_TextBtnNo = null;


        public SetInfoConfirm()
        {
        }

        public SetInfoConfirm(string Title, string Message, Callback CallBackYes, Callback CallBackNo, string TextBtnYes, string TextBtnNo)
        {
            s_Title = Title;
            s_Message = Message;
            s_CallBackYes = CallBackYes;
            s_CallBackNo = CallBackNo;
            s_TextBtnYes = TextBtnYes;
            s_TextBtnNo = TextBtnNo;
        }
    }

    /// <summary>
    /// Classe que tellenarla con la información del "pop up".
    /// </summary>
    public class SetInfoHelpPopup : SetInfoPopup
    {
        public string s_Title = null;
        public string s_Message = null;
        public string s_Message2 = null;
        public Callback s_Callback1 = null;
        public string s_TextBtn1 = null;
        public string s_Image = null;
        public string s_Image2 = null;
        public bool s_Localized = false;

        public SetInfoHelpPopup()
        {
        }

        public SetInfoHelpPopup(string Title, string Message, string Message2, Callback CallBack1, string TextBtn1, string Image, string Image2, bool Localized)
        {
            s_Title = Title;
            s_Message = Message;
            s_Message2 = Message2;
            s_Callback1 = CallBack1;
            s_TextBtn1 = TextBtn1;
            s_Image = Image;
            s_Image2 = Image2;
            s_Localized = Localized;
        }
    }


    /// <summary>
    /// Classe que tellenarla con la información del "pop up".
    /// </summary>
    public class SetInfoOneButton : SetInfoPopup
    {
        public string s_Title = null;
        public string s_Message = null;
        public Callback s_Callback1 = null;
        public string s_TextBtn1 = null;

        public SetInfoOneButton()
        {
        }

        public SetInfoOneButton(string Title, string Message, Callback CallBack1, string TextBtn1)
        {
            s_Title = Title;
            s_Message = Message;
            s_Callback1 = CallBack1;
            s_TextBtn1 = TextBtn1;
        }

        public SetInfoOneButton(string Title, string Message)
        {
            s_Title = Title;
            s_Message = Message;
        }
    }

    /// <summary>
    /// Classe que tellenarla con la información del "pop up".
    /// </summary>
    public class SetInfoTwoButton : SetInfoPopup
    {
        public string s_Title = null;
        public string s_Message = null;
        public Callback s_Callback1 = null;
        public string s_TextBtn1 = null;
        public Callback s_Callback2 = null;
        public string s_TextBtn2 = null;

        public SetInfoTwoButton()
        {
        }

        public SetInfoTwoButton(string Title, string Message, Callback CallBack1, string TextBtn1, Callback CallBack2, string TextBtn2)
        {
            s_Title = Title;
            s_Message = Message;
            s_Callback1 = CallBack1;
            s_TextBtn1 = TextBtn1;
            s_Callback2 = CallBack2;
            s_TextBtn2 = TextBtn2;
        }
    }

    /// <summary>
    /// Classe que tellenarla con la información del "pop up".
    /// </summary>
    public class SetInfoThreeButton : SetInfoPopup
    {
        public string s_Title = null;
        public string s_Message = null;
        public Callback s_Callback1 = null;
        public string s_TextBtn1 = null;
        public Callback s_Callback2 = null;
        public string s_TextBtn2 = null;
        public Callback s_Callback3 = null;
        public string s_TextBtn3 = null;

        public SetInfoThreeButton()
        {
        }

        public SetInfoThreeButton(string Title, string Message, Callback CallBack1, string TextBtn1, Callback CallBack2, string TextBtn2,
        Callback CallBack3, string TextBtn3)
        {
            s_Title = Title;
            s_Message = Message;
            s_Callback1 = CallBack1;
            s_TextBtn1 = TextBtn1;
            s_Callback2 = CallBack2;
            s_TextBtn2 = TextBtn2;
            s_Callback3 = CallBack3;
            s_TextBtn3 = TextBtn3;
        }
    }

    /// <summary>
    /// Classe que tellenarla con la información del "pop up".
    /// </summary>
    public class SetInfoProgress : SetInfoPopup
    {
        public string s_Title = null;
        public CallbackReturn<float> s_Callback = null;
        public Callback s_CallbackEnd = null;

        public SetInfoProgress()
        {
        }

        public SetInfoProgress(string i_Title, CallbackReturn<float> i_Callback, Callback i_CallbackEnd)
        {
            s_Title = i_Title;
            s_Callback = i_Callback;
            s_CallbackEnd = i_CallbackEnd;
        }
    }

    #endregion
}
