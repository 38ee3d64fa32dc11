// Replaces part of Apex Path (not the vendor's code): the GetUnitFacade extension.
using UnityEngine;
using Apex.Units;

namespace Apex.Extensions
{
	public static class UnitFacadeExtensions
	{
		/// <summary>The facade of the unit this object belongs to (the one holding the UnitComponent, else the
		/// object itself); null when it is no unit and createIfMissing is false.</summary>
		public static UnitFacade GetUnitFacade(this GameObject go, bool createIfMissing = true)
		{
			if (go == null) return null;
			UnitComponent u = go.GetComponentInParent<UnitComponent>();
			if (u == null && !createIfMissing) return null;
			return new UnitFacade(u != null ? u.gameObject : go);
		}

		public static UnitFacade GetUnitFacade(this Component c, bool createIfMissing = true)
		{
			return c == null ? null : c.gameObject.GetUnitFacade(createIfMissing);
		}
	}
}
