using UnityEngine;

/// <summary>
/// Popup helpers.
/// </summary>
public static class AbstractPopup
{
    /// <summary>
    /// Puts the object and all its children on the layer.
    /// </summary>
    public static void SetLayerRecursively(this GameObject i_Object, int i_Layer)
    {
        i_Object.layer = i_Layer;
        foreach (Transform child in i_Object.transform)
        {
            child.gameObject.SetLayerRecursively(i_Layer);
        }
    }
}
