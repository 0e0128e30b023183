/*
 * Keeps objects in an int-keyed directory until they are retrieved, and retrieving an object
 * removes its entry. Persisted GameObjects are parented under this object and deactivated. When
 * m_DontDestroyOnLoad is set, the directory survives scene loads. Only the first instance becomes
 * Instance and creates the directory.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PersistenceManager : MonoBehaviour
{

    private static PersistenceManager m_Instance;
    private Dictionary<int, System.Object> m_ObjectDirectory;
    public bool m_DontDestroyOnLoad = true;

    public static PersistenceManager Instance
    {
        get { return m_Instance; }
    }


    private void Initialize()
    {
        m_ObjectDirectory = new Dictionary<int, object>();
    }

    void Awake()
    {
        // The flag is read in Awake, so it must be set in the inspector. It applies even to
        // instances that never become Instance.
        if (m_DontDestroyOnLoad)
        {
            DontDestroyOnLoad(gameObject);
        }

        if (m_Instance == null)
        {
            m_Instance = this;
            m_Instance.Initialize();
        }
    }

    public void PersistObject(int Id, GameObject aPersistee)
    {
        // Dictionary.Add throws ArgumentException if Id is already stored.
        m_ObjectDirectory.Add(Id, aPersistee); // persistence
        // Parenting under this object carries the persisted object along when this object outlives
        // a scene load. It stays inactive until retrieved.
        aPersistee.transform.parent = transform;
        aPersistee.SetActive(false);
    }

    public void PersistObject(int Id, System.Object aPersistee)
    {
        m_ObjectDirectory.Add(Id, aPersistee); // persistence
    }


    public GameObject RetreiveObject(int Id, Transform aNewParent)
    {
        GameObject returnObject = null;

        if (m_ObjectDirectory.ContainsKey(Id))
        {
            returnObject = m_ObjectDirectory[Id] as GameObject; // persistence
            // Removing the entry means each stored object is handed back only once. This overload
            // does not reactivate it, so the caller must.
            m_ObjectDirectory.Remove(Id);
            returnObject.transform.parent = aNewParent;
        }

        // Returns null when Id is unknown.
        return returnObject;
    }

    public System.Object RetreiveObject(int Id)
    {
        System.Object returnObject = null;

        if (m_ObjectDirectory.ContainsKey(Id))
        {
            returnObject = m_ObjectDirectory[Id]; // persistence
            m_ObjectDirectory.Remove(Id);
        }

        // A null result can mean an unknown id or a stored null; ContainsKey tells the two apart.
        return returnObject;
    }

    public bool ContainsKey(int Id)
    {
        return m_ObjectDirectory.ContainsKey(Id);
    }

    public void Clear()
    {
        m_ObjectDirectory.Clear();
    }
}
