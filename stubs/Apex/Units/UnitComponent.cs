// Replaces part of Apex Path (not the vendor's code): the unit marker with its attributes and selection,
// and the unit facade.
using UnityEngine;
using Apex.Common;
using Apex.Steering;
using Apex.Steering.Components;

namespace Apex.Units
{
	/// <summary>A unit: its attribute bits (which obstacles let it through) and whether it is selected
	/// (selected units are sent where the player taps).</summary>
	[AddComponentMenu("Apex/Navigation/Units/Unit")]
	public class UnitComponent : MonoBehaviour, IHaveAttributes
	{
		[SerializeField] AttributeMask _attributes;
		[SerializeField] bool _isSelected;

		public AttributeMask attributes { get { return _attributes; } set { _attributes = value; } }
		public bool isSelected { get { return _isSelected; } set { _isSelected = value; } }
	}

	/// <summary>One handle on a unit's parts.</summary>
	public sealed class UnitFacade
	{
		readonly GameObject _go;
		internal UnitFacade(GameObject go) { _go = go; }

		/// <summary>Halts the unit where it is.</summary>
		public void Stop()
		{
			SteerableUnitComponent s = _go.GetComponent<SteerableUnitComponent>();
			if (s != null) { s.Stop(); return; }
			SteerForPathComponent p = _go.GetComponent<SteerForPathComponent>();
			if (p != null) p.Stop();
		}
	}
}
