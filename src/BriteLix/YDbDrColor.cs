namespace BriteLix
{
	/// <summary>
	/// A colour in the Y'DbDr space.
	/// </summary>
	public struct YDbDrColor
	{
		public float y;
		public float db;
		public float dr;

		public YDbDrColor(float aY, float aDb, float aDr)
		{
			y = aY;
			db = aDb;
			dr = aDr;
		}
	}
}
