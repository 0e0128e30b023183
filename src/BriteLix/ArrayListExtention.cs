/*
 * Reads a Hashtable entry as an ArrayList, returning null when the key is missing or holds another
 * type.
 */
using UnityEngine;
using System.Collections;
using BriteLix;


namespace BriteLix
{
	public static class ArrayListExtention {

		public static ArrayList GetChildArray(this Hashtable i_Table, string i_Child){
			if(i_Table.ContainsKey(i_Child) && i_Table[i_Child] is ArrayList)
			{
				return (ArrayList)i_Table[i_Child];
			}
			return null;
		}

	}
}
