/*
 * Reads a Hashtable entry as a Hashtable. A nested table is returned as is, and a list is copied
 * into a new table keyed "0", "1", and so on. A missing key or any other type gives null.
 */
using UnityEngine;
using System;
using System.Collections;
using BriteLix;


namespace BriteLix
{
	public static class HashTableExtention {

		public static Hashtable GetChildTable(this Hashtable i_Table, string i_Child){
			if(i_Table.ContainsKey(i_Child))
			{
				if(i_Table[i_Child] is Hashtable)
				{
					return (Hashtable)i_Table[i_Child];
				}
				else if(i_Table[i_Child] is ArrayList)
				{
					ArrayList list = (ArrayList)i_Table[i_Child];

					Hashtable l_Table = new Hashtable(list.Count);

					for(int l_I = 0; l_I < list.Count; l_I++)
					{
						l_Table.Add(l_I.ToString(),list[l_I]);
					}

					return l_Table;
				}
			}

			return null;
		}

	}
}
