namespace Apex.Common
{
	/// <summary>
	/// Implemented by entities that carry an attribute mask.
	/// </summary>
	public interface IHaveAttributes {
		/// <summary>
		/// Gets the attribute mask.
		/// </summary>
		AttributeMask attributes { get; }
	}
	
	/// <summary>
	/// Fallback attribute enum holding only a zero value.
	/// </summary>
	[EntityAttributesEnum]
	public enum DefaultEntityAttributesEnum
	{
		None		= 0x0
	}

}
