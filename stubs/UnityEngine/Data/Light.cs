// Engine stand-in (not Unity): Light, only switched on and off (Behaviour.enabled).
namespace UnityEngine
{
	public sealed class Light : Behaviour { }
}
