using System;
using UnityEngine;

/// <summary>
/// Loads a resource by folder and name and hands it to a callback.
/// </summary>
public static class Data
{
	public delegate void LoadCallback(string i_Id, UnityEngine.Object i_Object);

	/// <summary>
	/// Loads Resources "folder/name" of that type and calls back at once with the token (the name
	/// when no token is given) and the object, null when nothing is found. i_Async is not used:
	/// every load here is immediate.
	/// </summary>
	public static void Load(string i_Folder, string i_Name, Type i_Type, LoadCallback i_Callback, string i_Token = "", bool i_Async = false)
	{
		UnityEngine.Object obj = Resources.Load(i_Folder + "/" + i_Name, i_Type);
		i_Callback(string.IsNullOrEmpty(i_Token) ? i_Name : i_Token, obj);
	}
}
