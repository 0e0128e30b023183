using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Gives live copies of its prefabs by prefab name, reusing a copy that has been switched off.
/// </summary>
public class PoolManager : MonoBehaviour
{
	private static PoolManager m_Instance;
	public static PoolManager Instance { get { return m_Instance; } }

	public GameObject[] m_Prefabs = new GameObject[0];

	private Dictionary<string, List<GameObject>> m_Pool = new Dictionary<string, List<GameObject>>();

	void Awake()
	{
		m_Instance = this;
	}

	void OnDestroy()
	{
		if (m_Instance == this)
			m_Instance = null;
	}

	/// <summary>
	/// A copy of the prefab named i_Name placed at i_Position and i_Rotation, switched on when
	/// i_Activate; null when no prefab has that name.
	/// </summary>
	public GameObject GetObjectForType(string i_Name, Vector3 i_Position, Quaternion i_Rotation, bool i_Activate)
	{
		List<GameObject> l_List;
		if (!m_Pool.TryGetValue(i_Name, out l_List))
		{
			l_List = new List<GameObject>();
			m_Pool[i_Name] = l_List;
		}
		l_List.RemoveAll(o => o == null);
		GameObject l_Obj = l_List.Find(o => !o.activeSelf);
		if (l_Obj == null)
		{
			GameObject l_Prefab = System.Array.Find(m_Prefabs, p => p != null && p.name == i_Name);
			if (l_Prefab == null)
				return null;
			l_Obj = Instantiate(l_Prefab) as GameObject;
			l_Obj.SetActive(false);
			l_List.Add(l_Obj);
		}
		l_Obj.transform.position = i_Position;
		l_Obj.transform.rotation = i_Rotation;
		if (i_Activate)
			l_Obj.SetActive(true);
		return l_Obj;
	}
}
