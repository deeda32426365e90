using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Utilities
{
	public interface ICacheableObject
	{
		string ID { get; }
		void ReturnToCache();
	}

	/// <summary>
	/// Keeps idle instances per ID; Get hands out an idle one or makes a new one with the factory.
	/// </summary>
	public class Cache
	{
		private static readonly ConditionalWeakTable<ICacheableObject, Tuple<Cache, string>> s_Origins = new ConditionalWeakTable<ICacheableObject, Tuple<Cache, string>>();

		private readonly Func<string, ICacheableObject> m_Create;
		private readonly Dictionary<string, Stack<ICacheableObject>> m_Idle;

		public Cache(Func<string, ICacheableObject> create, int count)
		{
			m_Create = create;
			m_Idle = new Dictionary<string, Stack<ICacheableObject>>(count);
		}

		public ICacheableObject Get(string id)
		{
			Stack<ICacheableObject> idle;
			if (m_Idle.TryGetValue(id, out idle) && idle.Count > 0)
			{
				return idle.Pop();
			}

			var item = m_Create(id);
			if (item != null)
			{
				s_Origins.AddOrUpdate(item, Tuple.Create(this, id));
			}
			return item;
		}

		/// <summary>
		/// Puts the instance back into the cache that made it, under the ID it was made for.
		/// </summary>
		public static void Return(ICacheableObject item)
		{
			Tuple<Cache, string> origin;
			if (!s_Origins.TryGetValue(item, out origin))
			{
				return;
			}

			Stack<ICacheableObject> idle;
			if (!origin.Item1.m_Idle.TryGetValue(origin.Item2, out idle))
			{
				idle = new Stack<ICacheableObject>();
				origin.Item1.m_Idle[origin.Item2] = idle;
			}
			idle.Push(item);
		}
	}
}
