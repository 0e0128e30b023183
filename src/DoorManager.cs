using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// Handles opening and closing doors.
/// </summary>
public class DoorManager : BaseManager
{
    /// <summary>
    /// The numeric values index ColorIDs, which is sized (int)Pink + 1 = 5, so Pink must stay the
    /// last entry.
    /// </summary>
    public enum DoorType
    {
        Yellow,
        Blue,
        Red,
        Green,
        Pink
    };
    public GameObject m_DoorParent = null;
    private Door[] m_Doors;
    private CollectableKey[] m_Keys;
    private PressurePlate[] m_Plates;

    // Singleton
    private static DoorManager m_Instance = null;

    // Names for different types of doors
    private string[] ColorIDs = new string[(int)DoorType.Pink + 1]
    {
        "ID_Colors_Yellow",
        "ID_Colors_Blue",
        "ID_Colors_Red",
        "ID_Colors_Green",
        "ID_Colors_Pink"
    };

    #region Singleton
    protected override void OnDestroy()
    {
        base.OnDestroy();
        m_Doors = null;
    }

    /// <summary>
    /// Doors, keys and plates are collected once under m_DoorParent, so objects added to it later
    /// are never seen by this manager.
    /// </summary>
    protected override void Awake()
    {
        m_Instance = this;
        m_Doors = m_DoorParent.GetComponentsInChildren<Door>();
        m_Keys = m_DoorParent.GetComponentsInChildren<CollectableKey>();
        m_Plates = m_DoorParent.GetComponentsInChildren<PressurePlate>();
    }

    static public DoorManager Instance
    {
        get { return m_Instance; }
    }
    #endregion

    /// <summary>
    /// Returns the name attached to a door type.
    /// </summary>
    public string ColorName(DoorType i_DoorType)
    {
        // Indexes ColorIDs by the enum value, so a value outside 0..4 throws.
        return LocalizationManager.Instance.GetString(ColorIDs[(int)i_DoorType]);
    }

    /// <summary>
    /// Opens all the doors in a level.
    /// </summary>
    public void OpenAllDoors()
    {
        foreach (CollectableKey l_Key in m_Keys)
        {
            // Unity's bool check also skips keys already destroyed by OpenDoors, because the array
            // keeps their references.
            if (l_Key)
                l_Key.OpenDoors(true);
        }
        foreach (PressurePlate l_Plate in m_Plates)
        {
            // Only unoccupied plates are asked to open their doors.
            if (!l_Plate.m_Occupied)
            {
                l_Plate.OpenDoors(null);
            }
        }

        // This fires even when the level has no doors.
        TutorialManager.Instance.TriggerReached(TutorialManager.TutorialElement.Trigger.AllDoorsOpen);
    }

    /// <summary>
    /// Opens only doors of a given type. Can be unlocked. Co-ordinates of the key collected are necessary.
    /// </summary>
    public void OpenDoors(DoorType i_DoorType, bool i_Unlock, Vector3 i_KeyPosition, bool i_KillKey = false)
    {
        // Record unlocked doors
        ObjectivesManager.Instance.m_DoorsOpened.Add(i_DoorType);

        // Open or unlock doors of this type
        foreach (Door l_Door in m_Doors)
        {
            // Every door of the requested colour is affected, not only the one nearest the key.
            if (l_Door != null && l_Door.m_Type == i_DoorType)
            {
                if (i_Unlock)
                {
                    l_Door.Unlock(i_KeyPosition);
                }
                else
                {
                    l_Door.Open();
                }
            }
        }

        // Also de-rig any keys that remain (Done when unlocking with dual keys)
        if (i_KillKey)
        {
            // Remove Key
            foreach (CollectableKey l_Key in m_Keys)
            {
                // Keys of this colour are destroyed, but their entries stay in m_Keys, hence the
                // Unity bool check here and in OpenAllDoors.
                if (l_Key && l_Key.m_TypeToOpen == i_DoorType)
                {
                    Destroy(l_Key.gameObject);
                }
            }

            // Remove pressure plates
            foreach (PressurePlate l_Plate in m_Plates)
            {
                // Plates already occupied are left alone, and only plates of this colour are
                // activated.
                if (!l_Plate.m_Occupied && l_Plate.m_TypeToOpen == i_DoorType)
                {
                    l_Plate.ActivatePlate();
                }
            }
        }

        // Trigger tutorial
        if (!LevelContainsDoors())
        {
            // Evaluated after the loop, from each door's m_Opened flag.
            TutorialManager.Instance.TriggerReached(TutorialManager.TutorialElement.Trigger.AllDoorsOpen);
        }
    }

    /// <summary>
    /// Closes only doors of a given type.
    /// </summary>
    public void CloseDoors(DoorType i_DoorType)
    {
        foreach (Door l_Door in m_Doors)
        {
            if (l_Door != null && l_Door.m_Type == i_DoorType)
            {
                l_Door.Close();
            }
        }
    }

    /// <summary>
    /// Returns whether the level contains any doors that the player has to open.
    /// </summary>
    public bool LevelContainsDoors()
    {
        return DoorTypesInLevel().Count > 0;
    }

    /// <summary>
    /// Returns a list of types of which there are still closed doors.
    /// </summary>
    public List<DoorType> DoorTypesInLevel()
    {
        List<DoorType> l_Result = new List<DoorType>();

        foreach (Door l_Door in m_Doors)
        {
            // Each colour appears once, so two closed red doors and a closed blue one give [Red,
            // Blue].
            if (!l_Door.m_Opened && !l_Result.Contains(l_Door.m_Type))
            {
                l_Result.Add(l_Door.m_Type);
            }
        }
        return l_Result;
    }

    /// <summary>
    /// Translate door type to colour
    /// </summary>
    /// <param name="i_Type">Door type</param>
    /// <returns>Door colour</returns>
    public static Color DoorTypeToColor(DoorType i_Type)
    {
        switch (i_Type)
        {
            case DoorType.Blue:
                return Color.blue;
            case DoorType.Green:
                return Color.green;
            case DoorType.Pink:
                // Full red and blue with no green.
                return new Color(1.0f, 0.0f, 1.0f, 1.0f);
            case DoorType.Red:
                return Color.red;
            case DoorType.Yellow:
                return Color.yellow;
        }

        // Reached only for an integer cast to DoorType that matches no named value.
        return Color.white;
    }
}
