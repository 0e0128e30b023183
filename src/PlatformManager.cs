/*
 * Awake claims the singleton slot if it is free, limits autorotation to landscape-left, stops the
 * app running in the background, and clears both flags. GetMousePosition gives the first touch
 * when there is one, otherwise the mouse. PopupOpen reports the public mPopupOpen flag, which
 * other code sets.
 */
using UnityEngine;

public class PlatformManager : MonoBehaviour
{
    Vector3		mMousePos;

    public bool mButtonDown = false;
    public bool mPopupOpen  = false;

    static PlatformManager mInstance = null;
    public static PlatformManager Instance
    {
        get
        {
            return mInstance;
        }
    }

    public void OnDestroy()
    {
        if (mInstance == this)
            mInstance = null;
    }

    // Use this for initialization
    void Start()
    {
        
    }

    void Awake()
    {
        if (mInstance == null)
        {
            mInstance = this;
        }

        Screen.autorotateToPortrait = false;
        Screen.autorotateToPortraitUpsideDown = false;
        Screen.autorotateToLandscapeRight = false;
        // With only landscape-left allowed, the device does not autorotate to any other
        // orientation.
        Screen.autorotateToLandscapeLeft = true;

        Application.runInBackground = false;

        mButtonDown = false;
        mPopupOpen = false;
    }

    public Vector3 GetMousePosition()
    {
        // The mouse position is read first and replaced by touches[0] whenever any touch exists,
        // so on touch screens the first finger wins.
        mMousePos = Input.mousePosition;
        if (Input.touchCount > 0)
        {
            mMousePos = Input.touches[0].position; 
        }

        return mMousePos;
    }

    public bool PopupOpen()
    {
        return mPopupOpen;
    }
}
