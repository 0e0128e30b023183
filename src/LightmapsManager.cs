using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using BriteLix;

using UnityEngine;
#if UNITY_EDITOR
[ExecuteInEditMode]
#endif
public class LightmapsManager : BaseManager
{
    public static bool m_BuildDynamicLightmap = true;
    public static string m_TargetFolder = "/Assets/Resources/Lightmaps";

    public static bool DebugMode = false;
    private static LightmapsManager m_Instance = null;

    private static string m_ConfigFileName = "LightmapSave";
    private static string m_ConfigPath;

    public static LightmapsManager Instance
    {
        get { return m_Instance; }
    }

    [HideInInspector]
    public ApplicationConfig.LIGHTMAP_AMBIANCE m_Ambiance = ApplicationConfig.LIGHTMAP_AMBIANCE.NORMAL;
    private GameObject[] m_ObjetsList;
    private Dictionary<string, LightmapLevelConfig> m_LightmapSetting = null;
    [Serializable]
    public class LightmapSettingsConfig : ISerializable
    {
        public int m_Index;
        public string m_LightmapNear;
        public string m_LightmapFar;

        public LightmapSettingsConfig()
        {
            m_Index         = -1;
            m_LightmapNear  = string.Empty;
            m_LightmapFar   = string.Empty;
        }

        public LightmapSettingsConfig(SerializationInfo info, StreamingContext context)
        {
            if (info == null)
                throw new ArgumentNullException("info");

            m_Index         = (int)info.GetValue("a", typeof(int));
            m_LightmapNear  = (string)info.GetValue("b", typeof(string));
            m_LightmapFar   = (string)info.GetValue("c", typeof(string));
        }

        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            if (info == null)
                throw new ArgumentNullException("info");

            info.AddValue("a", m_Index, typeof(int));
            info.AddValue("b", m_LightmapNear, typeof(string));
            info.AddValue("c", m_LightmapFar, typeof(string));
        }
    }
    [Serializable]
    public class AmbianceConfig :ISerializable
    {
        public List<LightmapSettingsConfig> m_LightmapsList;
        public AmbianceConfig()
        {
            m_LightmapsList = new List<LightmapSettingsConfig>();
        }

        public AmbianceConfig(SerializationInfo info, StreamingContext context)
        {
            if (info == null)
                throw new ArgumentNullException("info");

            m_LightmapsList = ((byte[])info.GetValue("a", typeof(byte[]))).DravatroDeserializeToList<LightmapSettingsConfig>();
        }

        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            if (info == null)
                throw new ArgumentNullException("info");

            info.AddValue("a", m_LightmapsList.DravatroSerialize(), typeof(byte[]));
        }
    }
    [Serializable]
    public class LightmapLevelConfig : ISerializable
    {
        public Dictionary<int, AmbianceConfig> m_AmbianceList;

        public LightmapLevelConfig()
        {
            m_AmbianceList = new Dictionary<int, AmbianceConfig>();
        }

        public LightmapLevelConfig(SerializationInfo info, StreamingContext context)
        {
            if (info == null)
                throw new ArgumentNullException("info");

            m_AmbianceList = ((byte[])info.GetValue("a", typeof(byte[]))).DravatroDeserializeToDictionary<int, AmbianceConfig>();
        }

        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            if (info == null)
                throw new ArgumentNullException("info");

            info.AddValue("a", m_AmbianceList.DravatroSerialize(), typeof(byte[]));
        }
    }

    protected override void Awake()
    {
        if (m_Instance == null)
        {
            m_Instance = this;
        }

        m_LightmapSetting = new Dictionary<string, LightmapLevelConfig>();

        LoadConfig();
        
    }

    void Start()
    {
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        m_Instance = null;
    }

    void Update()
    {
        Camera.main.transform.Translate(Vector3.back * 0.001f);
    }

    public void LoadLightMap(ApplicationConfig.LIGHTMAP_AMBIANCE i_Ambiance)
    {
        string levelname = Application.loadedLevelName;
        string lightmapIOPath = Path.Combine((m_TargetFolder + "/" + levelname), i_Ambiance.ToString());
        string lightmapDataFilename = Application.dataPath.Split(new string[] { "/Assets" }, StringSplitOptions.None)[0] + lightmapIOPath;
        string lightmapResourcePath = "Lightmaps/" + levelname + "/" + i_Ambiance;

        if (!Directory.Exists(lightmapDataFilename))
        {
            return;
        }

        LightmapData[] newLightmaps = LightmapSettings.lightmaps;

        for (int i = 0; i < newLightmaps.Length; i++)
        {
            LightmapData n_LightmapData = new LightmapData();

            n_LightmapData.lightmapFar = Resources.Load(lightmapResourcePath + "/LightmapFar-" + i) as Texture2D;
            n_LightmapData.lightmapNear = Resources.Load(lightmapResourcePath + "/LightmapNear-" + i) as Texture2D;

            newLightmaps[i] = n_LightmapData;
        }

        LightmapSettings.lightmaps = newLightmaps;

        SetupObjects(i_Ambiance);
    }

    static void ExtractSceneData(string i_SceneData)
    {

    }

    bool SetupObjects(ApplicationConfig.LIGHTMAP_AMBIANCE i_Ambiance)
    {
        m_ObjetsList = FindObjectsOfType(typeof(GameObject)) as GameObject[];

        if (m_ObjetsList == null)
        {
            return false;
        }
        foreach (GameObject obj in m_ObjetsList)
        {
            DynamicLightmapShaman lmshaman = obj.GetComponent<DynamicLightmapShaman>();

            if (lmshaman == null)
            {
                continue;
            }
            if (!lmshaman.LoadLightmapData(Application.loadedLevelName, i_Ambiance))
            {
                return false;
            }
        }

        return true;
    }

    public int[] GetSceneAmbiances(string i_SceneName)
    {
        if (!m_LightmapSetting.ContainsKey(i_SceneName))
        {
            return null;
        }

        int[] result = new int[m_LightmapSetting[i_SceneName].m_AmbianceList.Count];

        int counter = 0;
        foreach (int key in m_LightmapSetting[i_SceneName].m_AmbianceList.Keys)
        {
            result[counter]=key;
            counter ++;
        }

        return result;
    }

    public static void SaveCurrentConfig(string i_SceneName, ApplicationConfig.LIGHTMAP_AMBIANCE i_Ambiance)
    {
        if (string.IsNullOrEmpty(m_ConfigPath))
        {
            m_ConfigPath = Application.dataPath + "/Resources/" + m_ConfigFileName + ".bytes";
        }

        if (!File.Exists(m_ConfigPath))
        {
           File.Create(m_ConfigPath).Dispose();
        }

        Dictionary<string, LightmapLevelConfig> levelConfigs;

        TextAsset asset = Resources.Load(m_ConfigFileName) as TextAsset;

        if (asset != null && asset.bytes != null)
        {
            MemoryStream stream = new MemoryStream(asset.bytes);
            BinaryFormatter formatter = new BinaryFormatter();
            try
            {
                levelConfigs = ((byte[])formatter.Deserialize(stream)).DravatroDeserializeToDictionary<string, LightmapLevelConfig>();
            }
            catch (SerializationException)
            {
                levelConfigs = new Dictionary<string, LightmapLevelConfig>();
            }
        }
        else
        {
            levelConfigs = new Dictionary<string, LightmapLevelConfig>();
        }

        if (!levelConfigs.ContainsKey(i_SceneName))
        {
            levelConfigs.Add(i_SceneName, new LightmapLevelConfig());
        }

        LightmapLevelConfig lightmapLevelConfig = levelConfigs[i_SceneName];
   
        if (lightmapLevelConfig.m_AmbianceList.ContainsKey((int)i_Ambiance))
        {
            lightmapLevelConfig.m_AmbianceList.Remove((int)i_Ambiance);
        }

        AmbianceConfig ambianceConfig = new AmbianceConfig();
        ambianceConfig.m_LightmapsList = new List<LightmapSettingsConfig>();
        int counter = 0;
        foreach (LightmapData data in LightmapSettings.lightmaps)
        {
            LightmapSettingsConfig tmpConfig = new LightmapSettingsConfig();
            tmpConfig.m_Index = counter ++;
            tmpConfig.m_LightmapFar = data.lightmapFar.name;
            ambianceConfig.m_LightmapsList.Add(tmpConfig);
        }
        
        lightmapLevelConfig.m_AmbianceList.Add((int)i_Ambiance, ambianceConfig);
   
        using (FileStream fileStream = File.Open(m_ConfigPath, FileMode.Create))
        {
            BinaryFormatter formatter = new BinaryFormatter();
            try
            {
                formatter.Serialize(fileStream, levelConfigs.DravatroSerialize());
            }
            catch (SerializationException)
            {
                throw;
            }
        }
    }

	public static void LoadConfig()
	{

        TextAsset asset = Resources.Load(m_ConfigFileName) as TextAsset;

        if (asset != null && asset.bytes != null)
        {
            BinaryFormatter formatter = new BinaryFormatter();
            MemoryStream stream = new MemoryStream(asset.bytes);
            try
            {
				m_Instance.m_LightmapSetting = ((byte[])formatter.Deserialize(stream)).DravatroDeserializeToDictionary<string, LightmapLevelConfig>();
            }
            catch (SerializationException)
            {
            }
			finally
            {
                stream.Close();
            }
        }
	}
}
