/*
 * Stores music and SFX levels and registers LoadGame, SaveGame and ResetData with ProfileManager
 * in the global file under the Options id. The levels act only as mute switches: a value of
 * exactly 0 mutes that sound type. Awake resets both levels to 1 and Start registers, so
 * ProfileManager.Instance must exist by Start. Loading a profile and loading any level both
 * reapply the mute state.
 */
using System.IO;
using UnityEngine;

public class OptionsManager : BaseManager
{
    private static OptionsManager m_Instance;

    public static OptionsManager Instance
    {
        get { return m_Instance; }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        if (m_Instance == this)
            m_Instance = null;
    }

    void Start()
    {
        Register();
    }

    protected override void Awake()
    {
        base.Awake();
        // A later instance neither replaces the first nor is destroyed, and it still resets and
        // registers.
        if (m_Instance == null)
        {
            m_Instance = this;
        }

        ResetData();
    }

    public float m_Music = 1.0f;

    public float m_SoundFX = 1.0f;

    private void OnLevelWasLoaded()
    {
        // Reapplies the mute state after each scene load.
        ApplyAudioVolume();
    }

    #region ProfileManager

    public void Register()
    {
        ProfileManager.Instance.Register(new RegisteredGameData(ProfileManager.ManagerId.Options, LoadGame, SaveGame, ResetData), ProfileManager.GlobalFiles.GlobalFile);
    }

    public void UnRegister()
    {
        ProfileManager.Instance.Unregister(ProfileManager.ManagerId.Options, ProfileManager.GlobalFiles.GlobalFile);
    }

    public void ResetData()
    {
        m_Music = 1f;
        m_SoundFX = 1f;
    }

    public void SaveGame(BinaryWriter ao_OutputStream)
    {
        // The write order, music then SFX, must match the read order in LoadGame, or saved values
        // swap.
        RenvoTec.DravatroSerializer<float>.Write(ao_OutputStream, m_Music);
        RenvoTec.DravatroSerializer<float>.Write(ao_OutputStream, m_SoundFX);
    }

    public void LoadGame(BinaryReader ao_InputStream)
    {
        RenvoTec.DravatroSerializer<float>.Read(ao_InputStream, ref m_Music);
        RenvoTec.DravatroSerializer<float>.Read(ao_InputStream, ref m_SoundFX);

        ApplyAudioVolume();
    }


    public void ApplyAudioVolume()
    {
        // Only an exact 0 mutes, so 0.5 leaves music unmuted; the level itself is not passed on.
        FabricManagerExt.Instance.MuteByType(FabricManagerExt.SoundType.music, m_Music == 0);
        FabricManagerExt.Instance.MuteByType(FabricManagerExt.SoundType.sfx, m_SoundFX == 0);
    }

    #endregion
}
