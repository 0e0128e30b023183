/*
 * Contract for types that write themselves to and read themselves from binary streams.
 */
using System.IO;

namespace RenvoTec {
	public interface IDravatroSerializable {
		IDravatroSerializable ReadBinary (BinaryReader aInput);
		void WriteBinary (BinaryWriter aOutput);
	}
}
