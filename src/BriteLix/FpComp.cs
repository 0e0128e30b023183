using System;

namespace BriteLix
{
	/// <summary>
	/// Float comparison by units in the last place: two floats are equal when at most that many
	/// representable floats lie between them. +0 and -0 are equal; NaN equals nothing.
	/// </summary>
	public static class FpComp
	{
		public const int DefaultUlps = 4;

		public static bool EQ(float aA, float aB)
		{
			return EQ(aA, aB, DefaultUlps);
		}

		public static bool EQ(float aA, float aB, int aUlps)
		{
			if (float.IsNaN(aA) || float.IsNaN(aB))
				return false;
			if (aA == aB)
				return true;
			// Negative floats are remapped so that the integers are ordered like the floats and
			// -0 meets +0 at 0.
			long a = BitConverter.SingleToInt32Bits(aA);
			long b = BitConverter.SingleToInt32Bits(aB);
			if (a < 0) a = int.MinValue - a;
			if (b < 0) b = int.MinValue - b;
			return Math.Abs(a - b) <= aUlps;
		}
	}
}
