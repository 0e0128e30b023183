/*
 * Serializable settings naming a method on a script, with a string argument, the input event that
 * triggers it, and a delay.
 */
using UnityEngine;

[System.Serializable]
public class UIActionInfo
{
    public MonoBehaviour scriptWithMethodToInvoke = null;
    public string methodToInvoke;
    public string sArgument;
    public POINTER_INFO.INPUT_EVENT whenToInvoke = POINTER_INFO.INPUT_EVENT.TAP;
    public float delay = 0f;

    /// <summary>
    /// Being private without SerializeField, Unity does not save this flag with the public fields.
    /// </summary>
    bool mIsProcessing = false;
    public bool IsProcessing
    {
        get { return mIsProcessing; }
        set { mIsProcessing = value; }
    }
}
