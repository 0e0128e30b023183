/*
 * Converts the camera's vertical field of view to a horizontal one using the whole screen's aspect
 * ratio.
 */
using UnityEngine;


namespace BriteLix
{
	public static class CameraExtension  {
	    public static float HorizontalFoV(this Camera aThisCam)
	    {
		    return 2.0f * Mathf.Rad2Deg * Mathf.Atan(((float) Screen.width)/((float) Screen.height)*Mathf.Tan(Mathf.Deg2Rad * aThisCam.fieldOfView/2.0f));
	    }
	}
}
