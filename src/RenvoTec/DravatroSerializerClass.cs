namespace RenvoTec
{
	public class DravatroSerializerClass<TCollection,TValue> : DravatroSerializerBase
		where TCollection : System.Collections.Generic.ICollection<TValue>, new()
		where TValue : IDravatroSerializable, new()
	{
		/// <summary>
		/// Parse the specified stream of bytes and load them into an ICollection-derived object reference.
		/// </summary>
		public static TCollection Read (System.IO.BinaryReader aBinReader, out TCollection aCollection)
		{
			try
			{
				// A reference-type collection gets a fresh instance. A value-type collection keeps
				// its default value.
				aCollection = (default(TCollection) == null ? new TCollection() : default(TCollection));
				// The count comes first, matching the order Write uses. A zero or negative count
				// leaves the collection empty.
				int _count = aBinReader.ReadInt32();
				TValue _val = default(TValue);
				for (int i=0; i<_count; i++)
				{
					aCollection.Add(DravatroSerializerClass<TValue>.Read(aBinReader, out _val));
				}
			}
			catch (System.Exception _ex)
			{
				// Any failure, such as the stream ending early, is rethrown with the original
				// cause kept as the inner exception.
				throw new RenvoTecException("Something went wrong in RenvoTec. Check the inner exception.", _ex);
			}
			
			return aCollection;
		}
		
		/// <summary>
		/// Serializes an ICollection-derived structure, iterating through each element using IDravatroSerializable.Write().
		/// </summary>
		public static void Write (System.IO.BinaryWriter aBinWriter, TCollection aCollection)
		{
			try
			{
				// The count is written as an Int32 before any item, so Read knows how many items
				// follow.
				aBinWriter.Write(aCollection.Count);
				foreach (TValue _val in aCollection)
				{
					DravatroSerializerClass<TValue>.Write(aBinWriter, _val);
				}
			}
			catch (System.Exception _ex)
			{
				throw new RenvoTecException("Something went wrong in RenvoTec. Check the inner exception.", _ex);
			}
		
		}
	}
}
