/*
 * Loads a table of help popup contents from a binary resource and tracks, for each HelpType,
 * whether its tutorial popup has already been shown. The table is keyed by HelpType name. Awake
 * makes the first instance the singleton and deserializes HelpGlobalData with BinaryFormatter,
 * whose ISerializable hooks pack each dictionary into a byte array. Start registers load, save and
 * reset callbacks with ProfileManager: against the user file when a profile exists, and against
 * the global file otherwise. It then fills the reached table with false for every HelpType.
 * ShowTuto reads and updates that table, and ShowPopup turns the HelpData found for a type into a
 * help popup request.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using UnityEngine;
using BriteLix;

public class HelpManager : MonoBehaviour
{
    /// <summary>
    /// Null until the first HelpManager's Awake has run; later instances destroy themselves and
    /// never replace it.
    /// </summary>
    public static HelpManager Instance
    {
        get
        {
            return m_Instance;
        }
    }
    private static HelpManager m_Instance;
    /// <summary>
    /// Keyed by the int value of HelpType, and true once ShowTuto has shown that type's popup. It
    /// is written and restored through the profile callbacks SaveGame and LoadGame.
    /// </summary>
    public Dictionary<int, bool> m_TutorialReached; // the dictionnary for each tutorial of bob
    public HelpGlobalData m_HelpGlobalData;

    public enum HelpCategory
    {
        None,
        Menus
    }

    /// <summary>
    /// Each member's name is the lookup key into m_HelpType, and its int value is the key in
    /// m_TutorialReached. Renaming a member loses its config entry, and reordering members makes
    /// saved progress point at different types.
    /// </summary>
    public enum HelpType
    {
        None,
        MainMenu,
        Shop,
        Demos,
        Dynamic,
        Swipe,
        Zoom,
        Flip,
        Gears,
        Gelatines,
        FreezeRay,
        Keys, 
        Lasers,
        PressurePlate,
        Coverton,
        Ejectors,
        Turbines,
        TurbineButton, 
        Portals,
        Unfreeze,
        Magnet,
        MasterKey,
    };

    /// <summary>
    /// Help config with two maps: category names to lists of type names, and type names to lists of
    /// HelpData. BinaryFormatter uses the ISerializable constructor and GetObjectData below to read
    /// and write it.
    /// </summary>
    [Serializable]
    public class HelpGlobalData : ISerializable
    {
        // saved on file
        public Dictionary<string, List<string>> m_HelpCategory;
        public Dictionary<string, List<HelpData>> m_HelpType;

        // default constructor
        public HelpGlobalData()
        {
            m_HelpCategory = new Dictionary<string, List<string>>();
            m_HelpType = new Dictionary<string, List<HelpData>>();
        }


        // deserialization
        public HelpGlobalData(SerializationInfo info, StreamingContext context)
        {
            if (info == null)
                throw new System.ArgumentNullException("info");

            // Data is read only from streams whose version is 0 or below; a higher version leaves
            // both dictionaries null.
            int version = (int)info.GetValue("version", typeof(int));
            if (version <= 0)
            {
                m_HelpCategory = ((byte[])info.GetValue("helpcategory", typeof(byte[]))).DravatroDeserializeToDictionary<string, List<string>>();
                m_HelpType = ((byte[])info.GetValue("helptype", typeof(byte[]))).DravatroDeserializeToDictionary<string, List<HelpData>>();
            }
        }

        // serialization
        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            if (info == null)
                throw new System.ArgumentNullException("info");

            // The three keys written here must match the ones the deserialization constructor
            // reads back; each dictionary goes in as a byte array from DravatroSerialize.
            info.AddValue("version", HelpManager.Version);
            info.AddValue("helpcategory", m_HelpCategory.DravatroSerialize<string, List<string>>());
            info.AddValue("helptype", m_HelpType.DravatroSerialize<string, List<HelpData>>());
        }

        /// <summary>
        /// Returns an empty config when the resource is missing or has no bytes, and also when
        /// deserialization throws, because the catch discards the exception. Resources.Load takes
        /// the path relative to a Resources folder, without extension.
        /// </summary>
        public static HelpGlobalData LoadHelpConfig()
        {
            HelpGlobalData config = new HelpGlobalData();

            TextAsset textAsset = Resources.Load(HelpManager.DESIGN_CONFIG_PATH, typeof(TextAsset)) as TextAsset;
            if (textAsset != null && textAsset.bytes != null)
            {
                BinaryFormatter bf = new BinaryFormatter();
                MemoryStream ms = new MemoryStream(textAsset.bytes);
                try
                {
                    config = (HelpGlobalData)bf.Deserialize(ms);
                }
                catch
                {
                }
                finally
                {
                    ms.Close();
                }
            }

            return config;
        }

        /// <summary>
        /// Writes the config to i_Path, replacing any existing file because of FileMode.Create. The
        /// finally closes the stream even when serialization throws, and the exception is then
        /// rethrown.
        /// </summary>
        public static void SaveHelpConfig(string i_Path, HelpGlobalData i_Config)
        {
            FileStream fs = new FileStream(i_Path, FileMode.Create);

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

        // accessor
        public List<string> GetHelpDataListTypeByCategory(string category)
        {
            // A linear scan comparing keys with ==, which gives the same result as a dictionary
            // lookup. A found list is returned by reference, so a caller's edits change the
            // config; an unknown category yields a new empty list that is not stored.
            foreach (KeyValuePair<string, List<string>> pair in m_HelpCategory)
            {
                if (pair.Key == category)
                {
                    return pair.Value;
                }
            }
            return new List<string>();
        }
        public List<HelpData> GetHelpDataListByType(string type)
        {
            foreach (KeyValuePair<string, List<HelpData>> pair in m_HelpType)
            {
                if (pair.Key == type)
                {
                    return pair.Value;
                }
            }
            return new List<HelpData>();
        }

        /// <summary>
        /// Only the first HelpData of a type is used. A missing type or an empty list falls through
        /// to a default HelpData with empty strings and m_Localized false, so ShowPopup always gets
        /// an object.
        /// </summary>
        public HelpData GetHelpDataSingle(string type)
        {
            foreach (KeyValuePair<string, List<HelpData>> pair in m_HelpType)
            {
                if (pair.Key == type)
                {
                    if (pair.Value.Count > 0)
                    {
                        return pair.Value[0];
                    }
                }
            }
            return new HelpData();
        }

        /// <summary>
        /// One popup's content: two texture names, a title, two info texts, the button text and a
        /// localized flag, all passed straight to the popup by ShowPopup.
        /// </summary>
        [Serializable]
        public class HelpData : ISerializable
        {
            #region Data


            public string m_Texture;
            public string m_Texture2;
            public string m_Title;
            public string m_Info;
            public string m_Info2;
            public string m_ButtonText;
            public bool m_Localized;

            #endregion


            // default constructor
            public HelpData()
            {
                m_Texture = string.Empty;
                m_Texture2 = string.Empty;
                m_Title = string.Empty;
                m_Info = string.Empty;
                m_Info2 = string.Empty;
                m_ButtonText = string.Empty;
                m_Localized = false;
            }

            public HelpData(string texture, string texture2, string title, string info, string info2, string ButtonText,bool localized)
            {
                m_Texture = texture;
                m_Texture2 = texture2;
                m_Title = title;
                m_Info = info;
                m_Info2 = info2;
                m_ButtonText = ButtonText;
                m_Localized = localized;
            }

            // deserialization
            public HelpData(SerializationInfo info, StreamingContext context)
            {
                if (info == null)
                    throw new System.ArgumentNullException("info");

                // Each value is read with the same key GetObjectData writes. A key missing from
                // the stream makes SerializationInfo throw, so the two methods must change
                // together.
                m_Texture = (string)info.GetValue("texture", typeof(string));
                m_Texture2 = (string)info.GetValue("texture2", typeof(string));
                m_Title = (string)info.GetValue("title", typeof(string));
                m_Info = (string)info.GetValue("info", typeof(string));
                m_Info2 = (string)info.GetValue("info2", typeof(string));
                m_ButtonText = (string)info.GetValue("ButtonText", typeof(string));
                m_Localized = info.GetBoolean("localized");
            }

            // serialization
            void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
            {
                if (info == null)
                    throw new System.ArgumentNullException("info");

                info.AddValue("texture", m_Texture);
                info.AddValue("texture2", m_Texture2);
                info.AddValue("title", m_Title);
                info.AddValue("info", m_Info);
                info.AddValue("info2", m_Info2);
                info.AddValue("ButtonText", m_ButtonText);
                info.AddValue("localized", m_Localized);
            }
        }
    }

    #region Mono Methods

    /// <summary>
    /// Keeps one instance: a second HelpManager destroys its own GameObject and skips loading. The
    /// config is loaded here so it is in place before this object's Start runs.
    /// </summary>
    void Awake()
    {
        if (m_Instance != null)
        {
            Destroy(gameObject);
            return;
        }
        m_Instance = this;
        m_HelpGlobalData = HelpGlobalData.LoadHelpConfig();
    }
    /// <summary>
    /// The save file is chosen by whether a profile exists at this moment. The reached table then
    /// starts with all 22 HelpType members set to false, as keys 0 to 21. These keys match the
    /// enum's int values because no member is given an explicit value.
    /// </summary>
    void Start()
    {
        Register();
        m_TutorialReached = new Dictionary<int, bool>();

        for (int i = 0; i < Enum.GetNames(typeof(HelpManager.HelpType)).Length; ++i)
            m_TutorialReached.Add(i, false);
    }
    #endregion

    #region Methods

    /// <summary>
    /// Registers LoadGame, SaveGame and ResetData under ManagerId.Tutorial, with the user file when
    /// a profile exists and the global file otherwise.
    /// </summary>
    public void Register()
    {
        if( ProfileManager.Instance.IsProfileExist() )
            ProfileManager.Instance.Register( new RegisteredGameData( ProfileManager.ManagerId.Tutorial 
                                                ,new Callback<BinaryReader>(LoadGame)
                                                ,new Callback<BinaryWriter>(SaveGame)
                                                ,new Callback(ResetData)
                                              )
                                            , ProfileManager.UserFiles.UserFile );
        else
            ProfileManager.Instance.Register( new RegisteredGameData( ProfileManager.ManagerId.Tutorial 
                                                ,new Callback<BinaryReader>(LoadGame)
                                                ,new Callback<BinaryWriter>(SaveGame)
                                                ,new Callback(ResetData)
                                              )
                                            , ProfileManager.GlobalFiles.GlobalFile );
    }

    /// <summary>
    /// Uses the same IsProfileExist test as Register to pick the file, so the two calls name the
    /// same file while that test gives the same answer.
    /// </summary>
    public void UnRegister()
    {
        if( ProfileManager.Instance.IsProfileExist() )
            ProfileManager.Instance.Unregister( ProfileManager.ManagerId.Tutorial, ProfileManager.UserFiles.UserFile );
        else
            ProfileManager.Instance.Unregister( ProfileManager.ManagerId.Tutorial, ProfileManager.GlobalFiles.GlobalFile );
    }

    /// <summary>
    /// Registered as the reset callback; it leaves m_TutorialReached unchanged.
    /// </summary>
    public  void    ResetData()
    {
    }

    /// <summary>
    /// Writes the whole reached table. LoadGame reads it back with the same serializer type
    /// arguments, so both methods must keep them in step.
    /// </summary>
    public void SaveGame(BinaryWriter ao_OutputStream)
    {
        RenvoTec.DravatroSerializer<Dictionary<int, bool>, int, bool>.Write(ao_OutputStream, m_TutorialReached);
    }
    public void LoadGame(BinaryReader ao_InputSteam)
    {
        // Replaces the whole dictionary with the saved one. A HelpType key that was not saved
        // counts as not reached in ShowTuto.
        m_TutorialReached = new Dictionary<int, bool>();
        RenvoTec.DravatroSerializer<Dictionary<int, bool>, int, bool>.Read(ao_InputSteam, ref m_TutorialReached);
    }

    /// <summary>
    /// Returns false and shows nothing when the type is already marked as reached. Otherwise it
    /// shows the popup, marks the type and returns true. The type is marked as soon as the popup is
    /// requested, not when it closes. Example: the first ShowTuto(HelpType.Lasers, cb) shows the
    /// popup and sets key 12 to true; a second call returns false.
    /// </summary>
    public bool ShowTuto(HelpType i_TutoName, Callback i_TutoEnd)
    {
        // if we already show this tuto we don't show it
        bool reached;
        if (m_TutorialReached.TryGetValue((int)i_TutoName, out reached) && reached)
        {
            return false;
        }
        else
        {
            ShowPopup(i_TutoName, i_TutoEnd);
            // The indexer adds the key when a table restored by LoadGame lacks it.
            m_TutorialReached[(int)i_TutoName] = true;
            return true;
        } 
    }


    #endregion


    /// <summary>
    /// Looks up the HelpData by the enum member's name, so HelpType.Gears looks for the key "Gears"
    /// in m_HelpType. It then passes that data's fields, together with i_Callback, to the generic
    /// help popup. The lookup goes through Instance rather than this object.
    /// </summary>
    public void ShowPopup(HelpType i_HelpName, Callback i_Callback = null)
    {
        PopupManager.SetInfoHelpPopup    PopupInfo;
        HelpGlobalData.HelpData data = Instance.m_HelpGlobalData.GetHelpDataSingle(i_HelpName.ToString());
        PopupInfo = new PopupManager.SetInfoHelpPopup(data.m_Title
                                                        ,data.m_Info
                                                        ,data.m_Info2
                                                        ,i_Callback
                                                        ,data.m_ButtonText
                                                        ,data.m_Texture
                                                        ,data.m_Texture2
                                                        ,data.m_Localized
                                                        );
        PopupManager.Instance.ShowGenericPopup(ApplicationConfig.POPUP.HelpPopup, PopupInfo);

    }
    #region Constants

    // Design config
    public const string DESIGN_CONFIG_PATH = "Design/help";

    #endregion

    #region Version

    /// <summary>
    /// Written into every saved HelpGlobalData; the deserialization constructor reads data only
    /// when the saved value is 0 or below.
    /// </summary>
    private static int Version = 0;

    #endregion
}
