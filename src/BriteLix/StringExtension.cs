using System;

namespace BriteLix
{
	public static class StringExtension
	{
		/// <summary>
		/// Every "^" is wrapped, so a string containing none is returned unchanged.
		/// </summary>
		public static string FixCoinGlyphColor(this string aStr)
		{
			// Explicitly set the color of coin glyph to white(because it is always white)
			return aStr.Replace("^","[#FFFFFF]^[#]");
		}
	}
}
