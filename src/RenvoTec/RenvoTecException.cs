namespace RenvoTec
{
	/// <summary>
	/// Raised by the serializers; the original failure is the inner exception.
	/// </summary>
	public class RenvoTecException : System.Exception
	{
		public RenvoTecException (string aMessage, System.Exception aInner) : base(aMessage, aInner)
		{
		}
	}
}
