// Replaces part of Apex Path (not the vendor's code): the load balancer that runs ILoadBalanced items on
// a schedule on the main thread.
using System.Collections.Generic;
using UnityEngine;

namespace Apex.LoadBalancing
{
	public static class LoadBalancer
	{
		static readonly LoadBalancedQueue s_Default = new LoadBalancedQueue();
		public static LoadBalancedQueue defaultBalancer { get { return s_Default; } }
	}

	/// <summary>
	/// Items run from a hidden object's Update (made on first use, kept across scene loads): first after
	/// delay, then every interval seconds (0: every frame). ExecuteUpdate gets the time since the item last
	/// ran (or was added) and the interval; a non-null return sets the next interval. After each run an item
	/// whose repeat is false is dropped, so every item runs at least once. An item that throws is logged and
	/// dropped.
	/// </summary>
	public sealed class LoadBalancedQueue
	{
		sealed class Entry
		{
			public ILoadBalanced item;
			public float interval, due, last;
		}

		readonly List<Entry> _entries = new List<Entry>();
		Driver _driver;

		public void Add(ILoadBalanced item, float interval = 0f, float delay = 0f)
		{
			if (item == null) return;
			if (_driver == null)
			{
				// A new driver means the old world is gone (engine reset); its items go with it.
				_entries.Clear();
				GameObject go = new GameObject();
				go.name = "Apex LoadBalancer";
				Object.DontDestroyOnLoad(go);
				_driver = go.AddComponent<Driver>();
				_driver.queue = this;
			}
			_entries.Add(new Entry { item = item, interval = interval, due = Time.time + delay, last = Time.time });
		}

		internal void Run()
		{
			float now = Time.time;
			foreach (Entry e in _entries.ToArray())
			{
				if (now < e.due || !_entries.Contains(e)) continue;
				bool keep;
				try
				{
					float? next = e.item.ExecuteUpdate(now - e.last, e.interval);
					if (next.HasValue) e.interval = next.Value;
					keep = e.item.repeat;
				}
				catch (System.Exception ex)
				{
					Debug.LogException(ex);
					keep = false;
				}
				e.last = now;
				e.due = now + e.interval;
				if (!keep) _entries.Remove(e);
			}
		}

		internal sealed class Driver : MonoBehaviour
		{
			internal LoadBalancedQueue queue;

			void Update()
			{
				if (queue != null) queue.Run();
			}
		}
	}
}
