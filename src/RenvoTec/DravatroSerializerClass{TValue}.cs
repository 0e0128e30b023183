using System.IO;

namespace RenvoTec
{
	/// <summary>
	/// Writes and reads one IDravatroSerializable value through its own WriteBinary / ReadBinary.
	/// </summary>
	public class DravatroSerializerClass<TValue> : DravatroSerializerBase
		where TValue : IDravatroSerializable, new()
	{
		public static TValue Read (BinaryReader aBinReader, out TValue aValue)
		{
			aValue = new TValue();
			aValue = (TValue)aValue.ReadBinary(aBinReader);
			return aValue;
		}

		public static void Write (BinaryWriter aBinWriter, TValue aValue)
		{
			aValue.WriteBinary(aBinWriter);
		}
	}
}
