using System.IO;
using System.Security.Cryptography;

/// <summary>
/// The save files' encoding: AES with a fixed key. Decrypt(Encrypt(x)) gives x back.
/// </summary>
public static class DataTransform
{
	private static readonly byte[] m_Key = {
		0x3A, 0x91, 0x5C, 0x07, 0xE2, 0x4F, 0xB8, 0x16, 0x6D, 0xC3, 0x28, 0x9E, 0x71, 0x0B, 0xF5, 0x44 };
	private static readonly byte[] m_IV = {
		0x8B, 0x12, 0xD7, 0x60, 0x3E, 0xA9, 0x05, 0xCC, 0x57, 0xF0, 0x2A, 0x93, 0x6E, 0x19, 0xB4, 0x7D };

	/// <summary>
	/// Encrypts input from its current position to its end into output. Output stays open.
	/// </summary>
	public static void Encrypt(Stream i_Input, Stream o_Output)
	{
		using (Aes aes = Aes.Create())
		using (CryptoStream cs = new CryptoStream(o_Output, aes.CreateEncryptor(m_Key, m_IV), CryptoStreamMode.Write, true))
		{
			i_Input.CopyTo(cs);
		}
		o_Output.Flush();
	}

	/// <summary>
	/// Decrypts input into output, then rewinds output to 0 and leaves it open for the caller's
	/// reader.
	/// </summary>
	public static void Decrypt(Stream i_Input, Stream o_Output)
	{
		using (Aes aes = Aes.Create())
		using (CryptoStream cs = new CryptoStream(i_Input, aes.CreateDecryptor(m_Key, m_IV), CryptoStreamMode.Read, true))
		{
			cs.CopyTo(o_Output);
		}
		o_Output.Position = 0;
	}
}
