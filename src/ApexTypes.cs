/*
 * Defines six single-bit flags that combine into a mask, marked as an entity-attributes enum.
 */
using Apex.Common;

[EntityAttributesEnum]
[System.Flags]
public enum ApexTypes
{
    Tamino = (1 << 0),
    Papageno = (1 << 1),
	Pamina = (1 << 2),
    Enemy1 = (1 << 3),
	Enemy2 = (1 << 4),
	Enemy3 = (1 << 5),
}
