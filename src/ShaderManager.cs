/*
 * Applies the quality setting to the scene when it loads. Awake takes the low-mode flag from
 * QualityManager, or false if none exists, and lets the local cheat flags override it. In low mode
 * it strips lightmaps from the renderers and swaps each listed material to its low shader and
 * colour. Start then disables the first light under RefManager's lights parent and sets ambient
 * light to white.
 */
using UnityEngine;

public class ShaderManager : MonoBehaviour {
	
	[System.Serializable]
	public class ShaderModifier
	{
		/// <summary>
		/// The material asset is edited in place, so the swap affects every renderer that uses it.
		/// </summary>
		public Material mRefMaterial;
		public Shader m_High_Shader;
		public Shader m_Low_Shader;
		[HideInInspector]
		public Color m_High_Color;
		public Color m_Low_Color = Color.gray;
	}
	
    public ShaderModifier[] m_ShaderModifier;

    [HideInInspector]
    public Camera oGameplayCam;
    [HideInInspector]
    public Light oLevelLight;

    public bool bCheatLowMode = false;
    public bool bCheatHighMode = false;
	
    private bool bLowMode;
	
    void Awake()
    {
        oGameplayCam = Camera.main;
        if (QualityManager.Instance)
        {
            bLowMode = QualityManager.Instance.LowMode;
        }
        else
        {
            bLowMode = false;
        }

        if (bCheatLowMode)
        {
            bLowMode = true;
        }
        else if (bCheatHighMode)
        {
            bLowMode = false;
        }

        if (bLowMode)
        {
            LightmapSettings.lightmaps = null;
            // Every active renderer found by FindObjectsOfType gets the same index and a
            // unit-scale, zero-offset tiling.
            Renderer[] allRenderers = (UnityEngine.Renderer[])FindObjectsOfType(typeof(Renderer));
            foreach (Renderer oRenderer in allRenderers)
            {
                oRenderer.lightmapIndex = 255;
                oRenderer.lightmapTilingOffset = new Vector4(1, 1, 0, 0);
            }

            foreach (ShaderManager.ShaderModifier data in m_ShaderModifier)
            {
                // Entries missing the material or either shader are skipped.
                if (data.mRefMaterial != null && data.m_Low_Shader != null && data.m_High_Shader != null)
                {
                    if (bLowMode)
                    {
                        data.mRefMaterial.shader = data.m_Low_Shader;
                        data.mRefMaterial.color = data.m_Low_Color;
                    }
                    else
                    {
                        data.mRefMaterial.shader = data.m_High_Shader;
                    }
                }
            }
        }
        else
        {
            // In high mode only the ambient colour is set, to mid grey; Start overrides it with
            // white when a level light exists.
            RenderSettings.ambientLight = new Color(0.6f, 0.6f, 0.6f, 1f);
        }
    }

    void Start()
    {
    	oLevelLight = RefManager.Instance.m_LightsParent.GetComponentInChildren<Light>();
        // When a light is found it is disabled and ambient light is raised to white, in either
        // quality mode.
        if(oLevelLight)
        {
        	oLevelLight.enabled = false;
        	RenderSettings.ambientLight = Color.white;
            LightmapSettings.lightProbes = null;
        }
    }

    void OnDestroy()
    {
    }
}
