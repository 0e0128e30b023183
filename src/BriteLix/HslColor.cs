namespace BriteLix
{
	/// <summary>
	/// Hue in degrees (NaN for a grey), saturation and lightness.
	/// </summary>
	public struct HslColor
	{
		public float h;
		public float s;
		public float l;

		public HslColor(float aH, float aS, float aL)
		{
			h = aH;
			s = aS;
			l = aL;
		}
	}
}
