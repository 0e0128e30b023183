// Stand-in for EZ GUI's UIManager (the UI plug-in's input manager): the UI input cameras, and the list
// m_ListCameraSettings that the game added to it. No input is routed.
using System.Collections.Generic;
using UnityEngine;

public class EZCameraSettings
{
	public Camera camera;
	public int mask = -1;
	public float rayDepth = float.PositiveInfinity;
}

public class UIManager : MonoBehaviour
{
	static UIManager s_Instance;

	public EZCameraSettings[] uiCameras = new EZCameraSettings[0];
	public List<EZCameraSettings> m_ListCameraSettings = new List<EZCameraSettings>();

	// The scene's UIManager; one that lasts across scenes is made when there is none.
	public static UIManager instance
	{
		get
		{
			if (s_Instance == null)
				s_Instance = (UIManager)FindObjectOfType(typeof(UIManager));
			if (s_Instance == null)
			{
				GameObject go = new GameObject("UIManager");
				DontDestroyOnLoad(go);
				s_Instance = go.AddComponent<UIManager>();
			}
			return s_Instance;
		}
	}

	public void AddCamera(Camera cam, int mask, float depth, int index)
	{
		List<EZCameraSettings> list = new List<EZCameraSettings>(uiCameras);
		EZCameraSettings settings = new EZCameraSettings();
		settings.camera = cam;
		settings.mask = mask;
		settings.rayDepth = depth;
		list.Insert(System.Math.Min(index, list.Count), settings);
		uiCameras = list.ToArray();
	}

	public void RemoveCamera(int index)
	{
		List<EZCameraSettings> list = new List<EZCameraSettings>(uiCameras);
		list.RemoveAt(index);
		uiCameras = list.ToArray();
	}
}
