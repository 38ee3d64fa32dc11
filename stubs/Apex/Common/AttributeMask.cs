// Replaces part of Apex Path (not the vendor's code): the attribute bit mask of units and obstacles.
namespace Apex.Common
{
	/// <summary>A bit mask of unit attributes (the flags of an [EntityAttributesEnum] enum). 0 is none, -1 all.</summary>
	[System.Serializable]
	public struct AttributeMask
	{
		public int value;

		public AttributeMask(int value) { this.value = value; }

		public static implicit operator AttributeMask(int value) { return new AttributeMask(value); }
		public static implicit operator int(AttributeMask mask) { return mask.value; }

		public override string ToString() { return value.ToString(); }
	}

	/// <summary>Marks the enum whose flags name the attribute bits.</summary>
	[System.AttributeUsage(System.AttributeTargets.Enum)]
	public sealed class EntityAttributesEnumAttribute : System.Attribute
	{
	}
}
