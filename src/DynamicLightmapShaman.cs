using UnityEngine;

/// <summary>
/// Holds this object's lightmap slot for each level and ambiance, and puts it back on its renderer
/// when LightmapsManager loads an ambiance.
/// </summary>
public class DynamicLightmapShaman : MonoBehaviour
{
	[System.Serializable]
	public class LightmapEntry
	{
		public string m_Level;
		public ApplicationConfig.LIGHTMAP_AMBIANCE m_Ambiance;
		public int m_LightmapIndex;
		public Vector4 m_TilingOffset = new Vector4(1, 1, 0, 0);
	}

	public LightmapEntry[] m_Entries = new LightmapEntry[0];

	/// <summary>
	/// False when there is no renderer or no entry for that level and ambiance.
	/// </summary>
	public bool LoadLightmapData(string i_Level, ApplicationConfig.LIGHTMAP_AMBIANCE i_Ambiance)
	{
		LightmapEntry l_Entry = System.Array.Find(m_Entries, e => e.m_Level == i_Level && e.m_Ambiance == i_Ambiance);
		if (l_Entry == null || !renderer)
			return false;
		renderer.lightmapIndex = l_Entry.m_LightmapIndex;
		renderer.lightmapTilingOffset = l_Entry.m_TilingOffset;
		return true;
	}
}
