/*
 * Queues named resources and loads them one per frame through Data.Load, then reports progress and
 * the loaded objects. Callers register entries with AddResources and then call Launch, which
 * resets the counters, takes the dictionary's enumerator and starts a coroutine. Each finished
 * load calls SetGameObject on its entry, which counts it on Instance and keeps the object. The end
 * callback runs after the last request is issued, which the code does not tie to the completion
 * count.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using com.dravatro.GUI;
using com.dravatro.GUI.Button;

internal class LoaderManager : MonoBehaviour
{
    private static LoaderManager m_Instance;

    private Dictionary<string, LoaderResources> m_ResourcesList;
    /// <summary>
    /// Held across frames by the coroutine, so adding or clearing entries during a launch makes the
    /// next MoveNext throw.
    /// </summary>
    private Dictionary<string, LoaderResources>.Enumerator m_KeyList;
    private bool m_IsLoading;
    /// <summary>
    /// Counts loads reported back, null results included.
    /// </summary>
    private int m_ResourcesDone;
    private int m_ResourcesLaunched;
    private Callback m_CallBakcEnd;
    public static LoaderManager Instance
    {
        get { return m_Instance; }
    }

    void OnDestroy()
    {
        if (m_Instance == this)
            m_Instance = null;
    }

    void Awake()
    {
        // Only the first instance is reachable through Instance, and SetGameObject credits only
        // that instance's counter.
        if (m_Instance == null)
        {
            m_Instance = this;
        }

        m_ResourcesList = new Dictionary<string, LoaderResources>();
     }


    private IEnumerator SpecialUpdate()
    {
        while (m_KeyList.MoveNext())
        {
            LoaderResources resource = m_ResourcesList[m_KeyList.Current.Key];
            Data.Load(resource.m_Category, resource.m_PrefabName, resource.m_Type, resource.SetGameObject, string.Empty, false);
            m_ResourcesLaunched++;
            // Issues one request per frame, so three entries take three frames before the
            // callback.
            yield return 0;
        }
        if (m_CallBakcEnd != null)
        {
            m_CallBakcEnd();
        }
        yield break;
    }

    private class LoaderResources
    {
        public UnityEngine.Object m_Prefab;
        public string m_PrefabName;
        public string m_Category;
        public Type m_Type;

        public LoaderResources(string i_Category, string i_PrefabName, Type i_Type)
        {
            m_Type = i_Type;
            m_Category = i_Category;
            m_PrefabName = i_PrefabName;
        }

        public void SetGameObject(string i_Token, UnityEngine.Object i_Prefab)
        {
            // Counted before the null check, so failed loads still advance progression.
            LoaderManager.Instance.m_ResourcesDone++;
            if (i_Prefab == null)
            {
                return;
            }
            this.m_Prefab = i_Prefab;
        }

        public void FailLoadPrefab(string i_Error)
        {
        }
    }

    public void Clear()
    {
        m_ResourcesList.Clear();
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }

    public void AddResources(string i_KeyValue, string i_Category, string i_PrefabName, Type i_Type)
    {
        // Dictionary.Add throws on a duplicate key.
        m_ResourcesList.Add(i_KeyValue, new LoaderResources(i_Category, i_PrefabName, i_Type));
    }

    public void AddResources(string i_Category, string i_PrefabName, Type i_Type)
    {
        AddResources(i_PrefabName, i_Category, i_PrefabName, i_Type);
    }

    public void AddResources(string i_KeyValue, string i_Category, string i_PrefabName)
    {
        AddResources(i_KeyValue, i_Category, i_PrefabName, typeof(GameObject)); 
    }

    public void AddResources(string i_Category, string i_PrefabName)
    {
        AddResources(i_PrefabName, i_Category, i_PrefabName, typeof(GameObject)); 
    }

    public void Launch()
    {
        Launch(null);
    }

    public void Launch(Callback i_CallbackEnd)
    {
        m_KeyList = m_ResourcesList.GetEnumerator();
        m_ResourcesDone = 0;
        m_ResourcesLaunched = 0;
        m_CallBakcEnd = i_CallbackEnd;

        StartCoroutine(SpecialUpdate());
    }    

    public float GetProgression()
    {
        // An empty list reports full progress and avoids dividing by zero.
        if (m_ResourcesList.Count == 0)
        {
            return 1;
        }

        // For example, 2 of 4 done gives 0.5.
        return (float)m_ResourcesDone / (float)m_ResourcesList.Count;
    }

    public UnityEngine.Object GetPrefab(string i_PrefabName)
    {
        LoaderResources n_Value;
        if (m_ResourcesList.TryGetValue(i_PrefabName, out n_Value))
        {
            // Null until the entry's load returns an object.
            return n_Value.m_Prefab;
        }

        return null;
    }
}
