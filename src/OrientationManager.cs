/*
 * Picks the landscape side from the sign of the accelerometer x at start. It flips sides once tilt
 * past 0.2 in the opposite direction lasts 15 consecutive frames, and any frame below that
 * threshold restarts the count.
 */
using UnityEngine;

public class OrientationManager : MonoBehaviour
{

    void Start()
    {
        // An x of exactly 0 selects LandscapeLeft.
        if (Input.acceleration.x > 0)
            Screen.orientation = ScreenOrientation.LandscapeRight;
        else
            Screen.orientation = ScreenOrientation.LandscapeLeft;
    }

    private int m_Frame;
    /// <summary>
    /// At 60 frames per second, 15 frames is a quarter second of sustained tilt.
    /// </summary>
    private int m_FrameToUpdate = 15;

    void Update()
    {
        // Any orientation other than LandscapeLeft, portrait included, takes the else branch.
        if (Screen.orientation == ScreenOrientation.LandscapeLeft)
        {
            if (Input.acceleration.x > 0.2f)
            {
                if (++m_Frame >= m_FrameToUpdate)
                {
                    Screen.orientation = ScreenOrientation.LandscapeRight;
                    m_Frame = 0;
                }
            }
            else { m_Frame = 0; }
        }
        else
        {
            if (Input.acceleration.x < -0.2f)
            {
                if (++m_Frame >= m_FrameToUpdate)
                {
                    Screen.orientation = ScreenOrientation.LandscapeLeft;
                    m_Frame = 0;
                }
            }
            else { m_Frame = 0; }
        }
    }
}
