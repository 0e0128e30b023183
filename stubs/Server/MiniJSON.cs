// Stand-in for the MiniJSON helper: jsonEncode hands on to System.Text.Json. Tables are written with their keys
// sorted, so that the same data always gives the same text.
using System.Collections;
using System.Collections.Generic;

public static class MiniJSON
{
	public static string jsonEncode(object json)
	{
		return System.Text.Json.JsonSerializer.Serialize(Sorted(json));
	}

	static object Sorted(object value)
	{
		IDictionary table = value as IDictionary;
		if (table != null)
		{
			SortedDictionary<string, object> sorted = new SortedDictionary<string, object>(System.StringComparer.Ordinal);
			foreach (DictionaryEntry entry in table)
				sorted[entry.Key.ToString()] = Sorted(entry.Value);
			return sorted;
		}
		if (value is IList && !(value is string))
		{
			List<object> list = new List<object>();
			foreach (object item in (IList)value)
				list.Add(Sorted(item));
			return list;
		}
		return value;
	}
}
