/*
 * Holds one scene-wide instance, reachable through Instance, along with per-format atlas
 * descriptions and asset bundle URL strings for three formats. Start first resets the atlas state
 * to empty with SD selected, then either claims the singleton slot or destroys this duplicate's
 * game object. OnDestroy frees the slot only for the owning instance. The texture and UV lookups
 * report no match: a -1 index with a null texture, or false.
 */
using UnityEngine;

public class MultiResolutionManager : MonoBehaviour
{
    // singleton
        
    static MultiResolutionManager mso_Instance = null;
    public static MultiResolutionManager Instance
    {
        get
        {
            // Stays null until some instance's Start has run, so code reading it from another
            // Awake may get null.
            return mso_Instance;
        }
    }
     
    void Start()
    {
        // These resets run before the duplicate check, so a duplicate also clears its own fields
        // before it is destroyed.
        m_AtlasCount = 0;
        m_AtlasList = null;
        m_ResolutionSubFolder = string.Empty;
        mo_SelectedFormat = AtlasInfo.FORMAT.SD;

        if (mso_Instance != null)
        {
            DestroyObject(gameObject);
            // Returning here keeps the duplicate from overwriting the registered instance.
            return;
        }

        mso_Instance = this;
    }

    void OnDestroy()
    {
        // Comparing against this means a destroyed duplicate leaves the registered instance in
        // place.
        if(mso_Instance == this)
        {
            mso_Instance = null;
        }
    }
    
    public Texture GetSpecificResolutionTexturePath(Texture ao_Texture, ref int ai_AtlasIndex)
    {
        ai_AtlasIndex = -1;
        return null;
    }

    public bool GetTextureUVs(int ai_AtlasIndex, string ao_TextureGUID, ref Vector2[] ao_UVs)
    {
        return false;
    }

    public bool ConvertTextureUVs(int ai_AtlasIndex, ref Vector2[] ao_UVs)
    {
        return false;
    }
    
    //
    // ATLAS INFO LIST
    //

    class AtlasTextureInfo
    {
        public string m_Path = string.Empty;
        public string m_GUID = string.Empty;
        /// <summary>
        /// Both coordinate arrays are created with four entries for every texture record.
        /// </summary>
        public Vector2[] m_CoordinatesBL = new Vector2[4];
        public Vector2[] m_CoordinatesTR = new Vector2[4];
    }

    private int m_AtlasCount = 0;
    private AtlasInfo[] m_AtlasList = null;

    private string m_ResolutionSubFolder = string.Empty;
    private AtlasInfo.FORMAT mo_SelectedFormat = AtlasInfo.FORMAT.SD;

    class AtlasInfo
    {
        /// <summary>
        /// COUNT is not a format; it sizes per-format arrays such as m_Dimensions.
        /// </summary>
        public enum FORMAT
        {
            SD,
            HD,
            TabHD,
            Original,
            COUNT
        }

        public string m_Name = string.Empty;
        public string m_Path = string.Empty;
        public string m_GUID = string.Empty;
        public string m_AssetName = string.Empty;
        /// <summary>
        /// Has one slot per FORMAT below COUNT, and each slot is filled with a two-int array in the
        /// constructor.
        /// </summary>
        public int[][] m_Dimensions = new int[(int)FORMAT.COUNT][];
        public int m_TextureCount = 0;
        public AtlasTextureInfo[] m_TextureList = null;

        public AtlasInfo()
        {
            m_Name = string.Empty;
            m_Path = string.Empty;
            m_GUID = string.Empty;
            m_AssetName = string.Empty;
            // Every real format needs its own line here; a new FORMAT value without one would
            // leave its slot null.
            m_Dimensions[(int)FORMAT.SD] = new int[2];
            m_Dimensions[(int)FORMAT.HD] = new int[2];
            m_Dimensions[(int)FORMAT.TabHD] = new int[2];
            m_Dimensions[(int)FORMAT.Original] = new int[2];
            m_TextureCount = 0;
            m_TextureList = null;
        }
    }

    public string m_SDAssetBundleURL = string.Empty;
    public string m_HDAssetBundleURL = string.Empty;
    public string m_TabHDAssetBundleURL = string.Empty;
}
