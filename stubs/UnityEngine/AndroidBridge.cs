// Stand-in for Unity's Android bridge (AndroidJavaClass, AndroidJavaObject) and the app's Java activity behind it:
// GetInstance gives the activity; its ad calls show no ad, answer false and are recorded in AdCalls;
// GetDeviceInfo answers "platform;app version;device model"; GetProviderInfo answers "" (no SIM). Other calls answer default.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AndroidJavaObject : System.IDisposable
	{
		public static string AppVersion = "1.0";
		public static readonly List<string> AdCalls = new List<string>();  // e.g. "ShowFlurryInterstitial(name)", "HideFlurryAds()"

		static AndroidJavaObject()
		{
			Engine.Resetting += AdCalls.Clear;
		}

		public void Dispose()
		{
		}

		public T Call<T>(string methodName, params object[] args)
		{
			switch (methodName)
			{
				case "ShowFlurryInterstitial":
				case "ShowFlurryAds":
				case "HideFlurryAds":
					AdCalls.Add(methodName + "(" + string.Join(",", args) + ")");
					return (T)(object)false;
				case "GetDeviceInfo":
					return (T)(object)("Android;" + AppVersion + ";" + SystemInfo.deviceModel);
				case "GetProviderInfo":
					return (T)(object)string.Empty;
			}
			return default(T);
		}

		public T CallStatic<T>(string methodName, params object[] args)
		{
			if (methodName == "GetInstance")
				return (T)(object)new AndroidJavaObject();
			return default(T);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className)
		{
		}
	}
}
