using UnityEngine;
using System.Collections;

public class MetricManager : MonoBehaviour
{
    private static MetricManager m_Instance = null;
    public static MetricManager Instance
    {
        get { return m_Instance; }
    }

    public void Awake()
    {
        Object.DontDestroyOnLoad(gameObject);

        if (m_Instance == null)
        {
            m_Instance = this;
        }
        else
        {
            Destroy(gameObject);
        }


        m_MetricList = new ArrayList();
        m_LastTimeUpdatedServer = 0.0f;
    }

    // Use this for initialization
    void Start()
    {
        if (ProfileManager.Instance.FirstLoad == true)
        {
            AddProviderInfoMetric();
            AddDeviceInfoMetric();

            AddedNewMetric(true);
        }
    }

    void OnDestroy()
    {
        if (m_Instance == this)
            m_Instance = null;
    }

    // Update is called once per frame
    public void Update()
    {
        AddedNewMetric(false);
    }

    private void AddProviderInfoMetric()
    {
        //info : mccmnc=724,10;country=br;language=por;
        using (AndroidJavaClass aClass = new AndroidJavaClass("com.adrenaline.bob.TemplateActivity"))
        {
            using (AndroidJavaObject activity = aClass.CallStatic<AndroidJavaObject>("GetInstance"))
            {
                string providerInfo = activity.Call<string>("GetProviderInfo");

                if (providerInfo.Length <= 2)
                {
                    return;
                }

                int position = providerInfo.IndexOf(';');
                providerInfo = providerInfo.Insert(position + 4, ";");

                ReceiveProviderInfo(providerInfo);
            }
        }
    }

    private void AddDeviceInfoMetric()
    {
        // a0 = platform 'iOS or Android', a1 = application version, a2 = device model
        using (AndroidJavaClass aClass = new AndroidJavaClass("com.adrenaline.bob.TemplateActivity"))
        {
            using (AndroidJavaObject activity = aClass.CallStatic<AndroidJavaObject>("GetInstance"))
            {
                string deviceInfo = activity.Call<string>("GetDeviceInfo");
                ReceiveDeviceInfo(deviceInfo);
            }
        }
    }

    public void ReceiveProviderInfo( string i_ProviderInfo )
    {
        // "mccmnc=724,10;country=br;language=por;"
        string[] receivedArray = i_ProviderInfo.Split(';');

        if (receivedArray[0] == string.Empty || receivedArray[1] == string.Empty || receivedArray[2] == string.Empty)
        {
            return;
        }
        
        AddMetric( ApplicationConfig.METRICNAMES.METRIC_PROVIDERINFO, false,
           receivedArray[0], receivedArray[1], receivedArray[2] );
    }

    public void ReceiveDeviceInfo(string i_DeviceInfo)
    {
        string iosOrAndroid = string.Empty; 
#if UNITY_IPHONE
        iosOrAndroid = "iOS";
#else
        iosOrAndroid = "Android";
#endif
        string[] receivedArray = i_DeviceInfo.Split(';');

        AddMetric( ApplicationConfig.METRICNAMES.METRIC_DEVICEINFO, false, 
            iosOrAndroid, receivedArray[1], SystemInfo.deviceModel );
    }

    public void AddDeviceAndProviderMetric()
    {
        AddProviderInfoMetric();
        AddDeviceInfoMetric();
        AddedNewMetric(true);
    }

   public bool AddMetric( ApplicationConfig.METRICNAMES ao_MetricName, bool a_OneTime )
   { 
        return AddMetric(ao_MetricName, a_OneTime, false);
   }

   public bool AddMetric(ApplicationConfig.METRICNAMES ao_MetricName, bool a_OneTime,
      bool is_closing)
   {
      if( ValidateMetric( ao_MetricName ) == false )
         return false;
  
      m_OneTimeMetricFlagList[ (int)ao_MetricName ] = a_OneTime;

      System.Collections.Hashtable lo_Hashtable = new System.Collections.Hashtable();
      FillCommonMetricAttributes( ref lo_Hashtable );

      lo_Hashtable.Add( "mid", (int)ao_MetricName );

      m_MetricList.Add( lo_Hashtable );

     AddedNewMetric( false, is_closing );

      return true;
   }

   public bool AddMetric( ApplicationConfig.METRICNAMES ao_MetricName, bool a_OneTime,
      object ao_Attribute_01 )
   { 
       return AddMetric( ao_MetricName, a_OneTime, false, ao_Attribute_01 );
   }

   public bool AddMetric( ApplicationConfig.METRICNAMES ao_MetricName, bool a_OneTime,
     bool is_closing, object ao_Attribute_01)
   {
      if( ValidateMetric( ao_MetricName ) == false )
         return false;
  
      m_OneTimeMetricFlagList[ (int)ao_MetricName ] = a_OneTime;

      System.Collections.Hashtable lo_Hashtable = new System.Collections.Hashtable();
      FillCommonMetricAttributes( ref lo_Hashtable );

      lo_Hashtable.Add( "mid", (int)ao_MetricName );
      lo_Hashtable.Add( "a0", ao_Attribute_01 );

      m_MetricList.Add( lo_Hashtable );

      AddedNewMetric(false, is_closing);

      return true;
   }

   public bool AddMetric( ApplicationConfig.METRICNAMES ao_MetricName, bool a_OneTime,
      object ao_Attribute_01, object ao_Attribute_02)
   {
       return AddMetric(ao_MetricName, a_OneTime, false, ao_Attribute_01, ao_Attribute_02);
   }

   public bool AddMetric( ApplicationConfig.METRICNAMES ao_MetricName, bool a_OneTime,
     bool is_closing, object ao_Attribute_01, object ao_Attribute_02)
   {
      if( ValidateMetric( ao_MetricName ) == false )
         return false;
      
      m_OneTimeMetricFlagList[ (int)ao_MetricName ] = a_OneTime;

      System.Collections.Hashtable lo_Hashtable = new System.Collections.Hashtable();
      FillCommonMetricAttributes( ref lo_Hashtable );

      lo_Hashtable.Add( "mid", (int)ao_MetricName );
      lo_Hashtable.Add( "a0", ao_Attribute_01 );
      lo_Hashtable.Add( "a1", ao_Attribute_02 );
      

      m_MetricList.Add( lo_Hashtable );

      AddedNewMetric(false, is_closing);

      return true;
   }

   public bool AddMetric( ApplicationConfig.METRICNAMES ao_MetricName, bool a_OneTime,
      object ao_Attribute_01, object ao_Attribute_02, object ao_Attribute_03 )
   {
       return AddMetric(ao_MetricName, a_OneTime, false, ao_Attribute_01, ao_Attribute_02, ao_Attribute_03);
   }


   public bool AddMetric( ApplicationConfig.METRICNAMES ao_MetricName, bool a_OneTime,
     bool is_closing, object ao_Attribute_01, object ao_Attribute_02, object ao_Attribute_03)
   {
      if( ValidateMetric( ao_MetricName ) == false )
         return false;
  
      m_OneTimeMetricFlagList[ (int)ao_MetricName ] = a_OneTime;

      System.Collections.Hashtable lo_Hashtable = new System.Collections.Hashtable();
      FillCommonMetricAttributes( ref lo_Hashtable );

      lo_Hashtable.Add( "mid", (int)ao_MetricName );
      lo_Hashtable.Add( "a0", ao_Attribute_01 );
      lo_Hashtable.Add( "a1", ao_Attribute_02 );
      lo_Hashtable.Add( "a2", ao_Attribute_03 );
      
      m_MetricList.Add( lo_Hashtable );

      AddedNewMetric(false, is_closing);

      return true;
   }

   public bool AddMetric( ApplicationConfig.METRICNAMES ao_MetricName, bool a_OneTime,
      object ao_Attribute_01, object ao_Attribute_02, object ao_Attribute_03, object ao_Attribute_04)
   {
       return AddMetric(ao_MetricName, a_OneTime, false, ao_Attribute_01, ao_Attribute_02, ao_Attribute_03, ao_Attribute_04);
   }

   public bool AddMetric( ApplicationConfig.METRICNAMES ao_MetricName, bool a_OneTime,
     bool is_closing, object ao_Attribute_01, object ao_Attribute_02, object ao_Attribute_03, object ao_Attribute_04)
   {
      if( ValidateMetric( ao_MetricName ) == false )
         return false;
  
      m_OneTimeMetricFlagList[ (int)ao_MetricName ] = a_OneTime;

      System.Collections.Hashtable lo_Hashtable = new System.Collections.Hashtable();
      FillCommonMetricAttributes( ref lo_Hashtable );

      lo_Hashtable.Add( "mid", (int)ao_MetricName );
      lo_Hashtable.Add( "a0", ao_Attribute_01 );
      lo_Hashtable.Add( "a1", ao_Attribute_02 );
      lo_Hashtable.Add( "a2", ao_Attribute_03 );
      lo_Hashtable.Add( "a3", ao_Attribute_04 );
      
      m_MetricList.Add( lo_Hashtable );

      AddedNewMetric(false, is_closing);

      return true;
   }

   public bool AddMetric( ApplicationConfig.METRICNAMES ao_MetricName, bool a_OneTime,
      object ao_Attribute_01, object ao_Attribute_02, object ao_Attribute_03, object ao_Attribute_04,
      object ao_Attribute_05)
   {
       return AddMetric(ao_MetricName, a_OneTime, false, ao_Attribute_01, ao_Attribute_02, ao_Attribute_03, ao_Attribute_04, ao_Attribute_05);
   }

   public bool AddMetric( ApplicationConfig.METRICNAMES ao_MetricName, bool a_OneTime,
     bool is_closing, object ao_Attribute_01, object ao_Attribute_02, object ao_Attribute_03, object ao_Attribute_04,
      object ao_Attribute_05)
   {
      if( ValidateMetric( ao_MetricName ) == false )
         return false;
  
      m_OneTimeMetricFlagList[ (int)ao_MetricName ] = a_OneTime;

      System.Collections.Hashtable lo_Hashtable = new System.Collections.Hashtable();
      FillCommonMetricAttributes( ref lo_Hashtable );

      lo_Hashtable.Add("mid", (int)ao_MetricName);
      lo_Hashtable.Add("a0", ao_Attribute_01);
      lo_Hashtable.Add("a1", ao_Attribute_02);
      lo_Hashtable.Add("a2", ao_Attribute_03);
      lo_Hashtable.Add("a3", ao_Attribute_04);
      lo_Hashtable.Add("a4", MiniJSON.jsonEncode(ao_Attribute_05));
      
      m_MetricList.Add( lo_Hashtable );

      AddedNewMetric(false, is_closing);

      return true;
   }


   public bool AddMetric(ApplicationConfig.METRICNAMES ao_MetricName, bool a_OneTime,
   bool is_closing, object ao_Attribute_01, object ao_Attribute_02, object ao_Attribute_03, object ao_Attribute_04,
    object ao_Attribute_05, object ao_Attribute_06, object ao_Attribute_07, object ao_Attribute_08, object ao_Attribute_09)
   {
       if (ValidateMetric(ao_MetricName) == false)
           return false;

       m_OneTimeMetricFlagList[(int)ao_MetricName] = a_OneTime;

       System.Collections.Hashtable lo_Hashtable = new System.Collections.Hashtable();
       FillCommonMetricAttributes(ref lo_Hashtable);

       lo_Hashtable.Add("mid", (int)ao_MetricName);
       lo_Hashtable.Add("a0", ao_Attribute_01);
       lo_Hashtable.Add("a1", ao_Attribute_02);
       lo_Hashtable.Add("a2", ao_Attribute_03);
       lo_Hashtable.Add("a3", ao_Attribute_04);
       lo_Hashtable.Add("a4", ao_Attribute_05);
       lo_Hashtable.Add("a5", ao_Attribute_06);
       lo_Hashtable.Add("a6", ao_Attribute_07);
       lo_Hashtable.Add("a7", ao_Attribute_08);
       lo_Hashtable.Add("a8", ao_Attribute_09);

       m_MetricList.Add(lo_Hashtable);

       AddedNewMetric(false, is_closing);

       return true;
   }

   public void FlushMetrics()
   {
      AddedNewMetric( true );

      ResetOneTimeMetrics();
   }

   public void ResetOneTimeMetrics()
   {
      for( int i = 0; i < m_ActivatedMetricFlagList.Length; ++i )
      {
         m_ActivatedMetricFlagList[ i ] = false;
         m_OneTimeMetricFlagList[ i ] = false;
      }
   }

   private bool ValidateMetric( ApplicationConfig.METRICNAMES ao_MetricID )
   {
      if( (int)ao_MetricID >= 7 )
         return false;

      if( m_OneTimeMetricFlagList[ (int)ao_MetricID ] == true )
         return false;

      m_ActivatedMetricFlagList[ (int)ao_MetricID ] = true;

      return true;
   }


   private void FillCommonMetricAttributes( ref System.Collections.Hashtable ao_Info )
   {
      int l_RealtimeSec = (int)Time.realtimeSinceStartup;
      ao_Info.Add( "t", l_RealtimeSec );
   }

   private void AddedNewMetric( bool ab_ForceSending)
   {
       AddedNewMetric(ab_ForceSending, false);
   }


   private void AddedNewMetric(bool ab_ForceSending, bool ab_isClosing)
   {
       float currentTime = Time.realtimeSinceStartup;
       float l_TimeFromLastMetricBat = currentTime - m_LastTimeUpdatedServer;

       if (ab_ForceSending == true   || (l_TimeFromLastMetricBat >= m_MinTimeBetweenRequest || m_MetricList.Count >= m_MinMetricToSend))
       {
           if (!ab_isClosing)
           {
               if (!IsInvoking("SendMetricData"))
                   Invoke("SendMetricData", 0.5f);
           }
           else
           {
               SendMetricData();
           }
       }
   }

   private void SendMetricData()
   {
       if (m_MetricList.Count == 0)
           return;

       ServerRequestManager.Instance.SendRequest(m_ServerMetricActionName,
                                                 m_MetricList, Callback_Metrics, true, true);

       m_MetricList.Clear();
       m_LastTimeUpdatedServer = Time.realtimeSinceStartup;
   }

   private void Callback_Metrics( int i_Result, object i_Data )
   {
   }

   private const string   m_ServerMetricActionName = "gamemetrics";
   private const int      m_MinMetricToSend = 3;
   private const float    m_MinTimeBetweenRequest = 120f;

   private float               m_LastTimeUpdatedServer;
   private System.Collections.ArrayList m_MetricList;
    private bool[]            m_OneTimeMetricFlagList = new bool[7];
   private bool[]            m_ActivatedMetricFlagList = new bool[7];

}
