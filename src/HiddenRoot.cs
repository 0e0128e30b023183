/*
 * Hides its own GameObject, and with it its children, on Awake.
 */
using UnityEngine;

public class HiddenRoot : MonoBehaviour {

    void Awake() {
        gameObject.SetActive(false);
    }
	
}
