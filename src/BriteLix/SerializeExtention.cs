/*
 * Each public extension passes its collection to one private pair of methods. The serializers
 * write the whole object into a fresh memory buffer. The deserializers cast whatever the bytes
 * hold back to the requested type.
 */
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace BriteLix
{
	/// <summary>
	/// Turns dictionaries and lists of [Serializable] values into bytes and back, through
	/// BinaryFormatter.
	/// </summary>
	public static class SerializeExtention
	{
		public static byte[] DravatroSerialize<TKey, TValue>(this Dictionary<TKey, TValue> aDict)
		{
			return Serialize(aDict);
		}

		public static byte[] DravatroSerialize<T>(this List<T> aList)
		{
			return Serialize(aList);
		}

		public static Dictionary<TKey, TValue> DravatroDeserializeToDictionary<TKey, TValue>(this byte[] aBytes)
		{
			// The cast throws InvalidCastException when the bytes hold another collection type or
			// other type arguments.
			return (Dictionary<TKey, TValue>)Deserialize(aBytes);
		}

		public static List<T> DravatroDeserializeToList<T>(this byte[] aBytes)
		{
			return (List<T>)Deserialize(aBytes);
		}

		private static byte[] Serialize(object aObj)
		{
			using (MemoryStream ms = new MemoryStream())
			{
				new BinaryFormatter().Serialize(ms, aObj);
				// ToArray returns only the bytes written, not the stream's unused capacity.
				return ms.ToArray();
			}
		}

		private static object Deserialize(byte[] aBytes)
		{
			using (MemoryStream ms = new MemoryStream(aBytes))
			{
				return new BinaryFormatter().Deserialize(ms);
			}
		}
	}
}
