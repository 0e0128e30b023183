// Stand-in for the game's server client: SendRequest encodes the request as JSON at once, {"action":..,"data":..},
// adds it to Sent (which host/ prints and tests read), and answers the callback on a later frame with
// FailureCode, as no server is reachable. No address is contacted.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ServerRequestManager
{
	public const int FailureCode = -1;
	public static readonly List<string> Sent = new List<string>();
	static readonly ServerRequestManager s_Instance = new ServerRequestManager();

	static ServerRequestManager()
	{
		Engine.Resetting += Sent.Clear;
	}

	public static ServerRequestManager Instance
	{
		get { return s_Instance; }
	}

	// The meaning of the two flags is not shown by the callers; they change nothing here.
	public void SendRequest(string action, object data, System.Action<int, object> callback, bool flag1, bool flag2)
	{
		Hashtable request = new Hashtable();
		request["action"] = action;
		request["data"] = data;
		Sent.Add(MiniJSON.jsonEncode(request));
		if (callback != null)
			LaterFrame.Run(delegate { callback(FailureCode, null); });
	}
}
