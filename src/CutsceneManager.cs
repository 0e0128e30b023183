/*
 * Shows a cutscene as a sequence of localized lines spoken by one character, advanced by a new
 * touch or by Escape, and then moves the game on. Start shows the first line through
 * SetupCutscene, and every later step goes through NextCutscene. NextCutscene walks
 * m_CurrentCutscene past the last line, then either loads the level screen or saves progress and
 * continues, depending on whether this level is the intro cutscene level.
 */
using UnityEngine;
using Fabric;


/// <summary>
/// Handles all cutscene start to finish
/// </summary>
public class CutsceneManager : BaseManager
{
    public enum Characters
    {
        Coverton,
        GeneralMonger,
        GenaralSmile
    };
    // Communal
    public CutSceneVisual m_CutSceneVisual = null;
    /// <summary>
    /// The enum value is used as an index into both m_CutSceneVisual.m_CharacterSprites and
    /// m_ChaNames.
    /// </summary>
    public Characters m_TalkingCharacter = Characters.Coverton;
    public string[] m_StringSequence = null;

    // instance
    static private CutsceneManager m_Instance = null;

    // current level cutscene
    bool m_Intro = false;
    /// <summary>
    /// Index of the line on screen: -1 before setup, and equal to the sequence length once the end
    /// has been handled.
    /// </summary>
    int m_CurrentCutscene = -1;
    string[] m_ChaNames = new string[]
    {
        "ID_CharacterName_0",
        "ID_CharacterName_1",
        "ID_CharacterName_2",
        "ID_CharacterName_3",
        "ID_CharacterName_4",
        "ID_CharacterName_5",
        "ID_CharacterName_6"
    };

    #region Singleton
    protected override void OnDestroy()
    {
        base.OnDestroy();
        m_Instance = null;
    }

    protected override void Awake()
    {
        base.Awake();
        m_Instance = this;
        m_Intro = ProgressionManager.Instance.CurrentLevel == ProgressionManager.Instance.IntroCutsceneLevel;
    }

    static public CutsceneManager Instance
    {
        get
        {
            return m_Instance;
        }
    }
    #endregion
    void Start()
    {
        // With an empty sequence, NextCutscene moves the index from -1 to 0, which is already past
        // the end, so the scene ends at once.
        if (m_StringSequence.Length > 0)
        {
            SetupCutscene();
        }
        else
        {
            NextCutscene();
        }
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Jumping to the last line lets NextCutscene's increment pass the end, so Escape
            // finishes the scene in one step; an end already handled stays handled.
            m_CurrentCutscene = Mathf.Max(m_CurrentCutscene, m_StringSequence.Length - 1);
            NextCutscene();
        }
        else if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                NextCutscene();
            }
        }
    }

    private void SetupCutscene()
    {
        // Hide all characters
        foreach (PackedSprite l_Sprite in m_CutSceneVisual.m_CharacterSprites)
        {
            if (l_Sprite != null)
            {
                l_Sprite.Hide(true);
            }
        }

        // Set up first cutscene
        m_CurrentCutscene = 0;
        m_CutSceneVisual.m_CharacterSprites[(int)m_TalkingCharacter].Hide(false);
        m_CutSceneVisual.m_TextName.Text = LocalizationManager.Instance.GetString(m_ChaNames[(int)m_TalkingCharacter]);
        m_CutSceneVisual.m_TextSpeak.Text = LocalizationManager.Instance.GetString(m_StringSequence[m_CurrentCutscene]);
    }

    private void NextCutscene()
    {
        // Once the end has been handled the index stays at the length, so later taps do nothing
        // and the ending runs only once. With three lines, taps move the index from 0 to 1, 2 and
        // then 3, and the third tap ends the scene.
        if (m_CurrentCutscene >= m_StringSequence.Length)
        {
            return;
        }
        FabricManagerExt.Instance.PlaySFX_2D(FabricManagerExt.SoundEvent.bob_UI_clic);

        m_CurrentCutscene++;

        if (m_CurrentCutscene < m_StringSequence.Length)
        {
            m_CutSceneVisual.m_TextSpeak.Text = LocalizationManager.Instance.GetString(m_StringSequence[m_CurrentCutscene]);
        }
        else
        {
            // For the intro cutscene the level screen is shown only when the next level is
            // unlocked. Otherwise, and for any other cutscene, the world is marked played and the
            // level is ended and saved before moving on.
            if (m_Intro && !ProgressionManager.Instance.NextLevelLocked())
            {
                ApplicationManager.Instance.LoadScreen(ApplicationConfig.SCREEN.LevelScreen);
            }
            else
            {
                ProgressionManager.Instance.CurrentWorldPlayed();
                ProgressionManager.Instance.EndLevel();
                ProgressionManager.Instance.SaveLevel();

                // If just played first level, skip the level screen
                if (m_Intro)
                {
                    ProgressionManager.Instance.NextLevel();
                }
                else
                {
                    ApplicationManager.Instance.LoadScreen(ApplicationConfig.SCREEN.MissionsScreen);
                }
            }
        }
    }
}
