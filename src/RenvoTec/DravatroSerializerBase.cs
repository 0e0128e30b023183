namespace RenvoTec
{
	/// <summary>
	/// Common base of the serializer classes.
	/// </summary>
	public abstract class DravatroSerializerBase
	{
	}
}
