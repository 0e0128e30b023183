using System.Collections.Generic;
using System.IO;

namespace RenvoTec
{
	/// <summary>
	/// Writes and reads one value of a primitive type in the BinaryWriter's own layout. A byte[]
	/// is preceded by its length as an Int32. Read consumes exactly what Write wrote.
	/// </summary>
	public class DravatroSerializer<T> : DravatroSerializerBase
	{
		public static void Write (BinaryWriter aBinWriter, T aValue)
		{
			object _val = aValue;
			if (_val is bool) aBinWriter.Write((bool)_val);
			else if (_val is int) aBinWriter.Write((int)_val);
			else if (_val is float) aBinWriter.Write((float)_val);
			else if (_val is long) aBinWriter.Write((long)_val);
			else if (_val is string) aBinWriter.Write((string)_val);
			else if (_val is byte[])
			{
				aBinWriter.Write(((byte[])_val).Length);
				aBinWriter.Write((byte[])_val);
			}
			else throw new RenvoTecException("Type not supported: " + typeof(T), null);
		}

		public static T Read (BinaryReader aBinReader, ref T aValue)
		{
			object _val;
			if (typeof(T) == typeof(bool)) _val = aBinReader.ReadBoolean();
			else if (typeof(T) == typeof(int)) _val = aBinReader.ReadInt32();
			else if (typeof(T) == typeof(float)) _val = aBinReader.ReadSingle();
			else if (typeof(T) == typeof(long)) _val = aBinReader.ReadInt64();
			else if (typeof(T) == typeof(string)) _val = aBinReader.ReadString();
			else if (typeof(T) == typeof(byte[]))
			{
				int _count = aBinReader.ReadInt32();
				byte[] _bytes = aBinReader.ReadBytes(_count);
				// ReadBytes returns fewer bytes when the stream ends early.
				if (_bytes.Length != _count)
					throw new EndOfStreamException();
				_val = _bytes;
			}
			else throw new RenvoTecException("Type not supported: " + typeof(T), null);
			aValue = (T)_val;
			return aValue;
		}
	}

	/// <summary>
	/// Writes a dictionary as an Int32 count followed by each key and value; Read gives a new
	/// dictionary filled with the pairs read.
	/// </summary>
	public class DravatroSerializer<TDict, TKey, TValue> : DravatroSerializerBase
		where TDict : IDictionary<TKey, TValue>, new()
	{
		public static void Write (BinaryWriter aBinWriter, TDict aDict)
		{
			aBinWriter.Write(aDict.Count);
			foreach (KeyValuePair<TKey, TValue> _pair in aDict)
			{
				DravatroSerializer<TKey>.Write(aBinWriter, _pair.Key);
				DravatroSerializer<TValue>.Write(aBinWriter, _pair.Value);
			}
		}

		public static TDict Read (BinaryReader aBinReader, ref TDict aDict)
		{
			aDict = new TDict();
			int _count = aBinReader.ReadInt32();
			for (int i = 0; i < _count; i++)
			{
				TKey _key = default(TKey);
				TValue _val = default(TValue);
				DravatroSerializer<TKey>.Read(aBinReader, ref _key);
				DravatroSerializer<TValue>.Read(aBinReader, ref _val);
				aDict.Add(_key, _val);
			}
			return aDict;
		}
	}
}
