/*
 * Pairs a manager id string with the load, save and reset callbacks that ProfileManager calls.
 */
using System.IO;

public class RegisteredGameData
{
    public string managerId;

    public Callback<BinaryReader> m_loadFunction;
    public Callback<BinaryWriter> m_saveFunction;
    public Callback m_resetFunction;

    public RegisteredGameData(string id, Callback<BinaryReader> load, Callback<BinaryWriter> save, Callback reset)
    {
        managerId = id;
        m_loadFunction = load;
        m_saveFunction = save;
        m_resetFunction = reset;
    }

    /// <summary>
    /// Leaves the id and all three callbacks null.
    /// </summary>
    public RegisteredGameData()
    {
    }

    public RegisteredGameData(ProfileManager.ManagerId id, Callback<BinaryReader> load, Callback<BinaryWriter> save, Callback reset)
    {
        // The enum overload stores the name, so ManagerId.Options becomes "Options", the same as
        // passing that string.
        managerId = id.ToString();
        m_loadFunction = load;
        m_saveFunction = save;
        m_resetFunction = reset;
    }
}
