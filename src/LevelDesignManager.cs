/*
 * Loads level design data, a sorted map from int keys to strings, from a binary resource at
 * startup and keeps it on a singleton. DesignData copies its SortedDictionary into a plain
 * Dictionary before packing it into bytes with DravatroSerialize, and rebuilds the sorted form
 * when reading it back. The map therefore iterates in key order at runtime. SaveDesignConfig
 * writes the same format to a file.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System;
using System.IO;  // For file access
using BriteLix;

public class LevelDesignManager : MonoBehaviour
{

    [Serializable]
    public class DesignData : ISerializable
    {
        /// <summary>
        /// Kept sorted by key; m_RankStagesSave is only a staging copy used while serializing.
        /// </summary>
        public SortedDictionary<int, string>    m_RankStages = new SortedDictionary<int, string>();
        Dictionary<int, string>                 m_RankStagesSave = new Dictionary<int, string>(); 
        
        public DesignData()
        {
            m_RankStages            = new SortedDictionary<int, string>();
        }

        public DesignData(SerializationInfo info, StreamingContext context)
        {
            m_RankStages = new SortedDictionary<int, string>();
            m_RankStagesSave = new Dictionary<int, string>();
            if (info == null)
                throw new System.ArgumentNullException("info");

            // Data is read only when the stream's version is above 0; a version 0 stream leaves
            // both maps empty.
            int version = (int)info.GetValue("version", typeof(int));
            if (version > 0)
            {
                m_RankStagesSave               = ((byte[])info.GetValue("rankdictionnary", typeof(byte[]))).DravatroDeserializeToDictionary<int, string>();
                m_RankStages = new SortedDictionary<int, string>();
                
                foreach (KeyValuePair<int, string> pair in m_RankStagesSave)
                {
                    // Add cannot meet a duplicate key here, because the keys come from a
                    // Dictionary.
                    m_RankStages.Add(pair.Key, pair.Value);
                }
            }
        }

        // serialization
        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            if (info == null)
                throw new System.ArgumentNullException("info");

            info.AddValue("version", LevelDesignManager.Version);
            
            // The staging copy is rebuilt on every save, so it always mirrors the current
            // m_RankStages.
            m_RankStagesSave = new Dictionary<int, string>();
            
            foreach (KeyValuePair<int, string> pair in m_RankStages)
            {
                m_RankStagesSave.Add(pair.Key, pair.Value);
            }
            info.AddValue("rankdictionnary", m_RankStagesSave.DravatroSerialize<int,string>());
            
        }
        /// <summary>
        /// Returns an empty DesignData when the resource is missing or has no bytes.
        /// Deserialization errors are not caught here, so they propagate to Awake.
        /// </summary>
        public static DesignData LoadDesignConfig()
        {
            DesignData config = new DesignData();

            TextAsset textAsset = Resources.Load(DESIGN_CONFIG_PATH, typeof(TextAsset)) as TextAsset;
            if (textAsset != null && textAsset.bytes != null)
            {
                
                BinaryFormatter bf = new BinaryFormatter();
                MemoryStream ms = new MemoryStream(textAsset.bytes);
                config = (DesignData) bf.Deserialize(ms);
                ms.Close();

            }
            return config;
        }
        /// <summary>
        /// Overwrites i_Path. The stream is closed even when serialization throws, and the
        /// exception is then rethrown.
        /// </summary>
        public static void  SaveDesignConfig( string i_Path, DesignData i_Config )
        {
            
            FileStream fs = new FileStream (i_Path , FileMode.Create);

            BinaryFormatter bf = new BinaryFormatter();

            try
            {
                bf.Serialize(fs, i_Config);
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
              fs.Close();
            }
        }
    }
    

    public static LevelDesignManager Instance
    {
        get
        {
            return m_Instance;
        }
    }
    private static LevelDesignManager m_Instance;
    public DesignData m_DesignData;
    

    #region Constants

    // Design config
    public const string DESIGN_CONFIG_PATH = "Design/config";
    #endregion

    #region Version

    /// <summary>
    /// Written by GetObjectData; a value of 1 passes the version check on load.
    /// </summary>
    private static int Version = 1;

    #endregion

    #region Mono methods

    /// <summary>
    /// Only the first instance keeps itself and loads the config; later ones destroy their
    /// GameObject.
    /// </summary>
    void Awake()
    {
        if (m_Instance != null)
        {
            Destroy(gameObject);
            return;
        }
        m_Instance = this;

        // Load the config
        m_DesignData = DesignData.LoadDesignConfig();
    }

    #endregion
}
