using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
	/// <summary>
	/// Null-safe helpers for strings, collections, delegates and component lookup by object name.
	/// </summary>
	public static class Extensions
	{
		public static bool IsNullOrEmpty(this string value)
		{
			return string.IsNullOrEmpty(value);
		}

		public static string FormatWith(this string format, params object[] args)
		{
			return string.Format(format, args);
		}

		public static int SafeLength<T>(this T[] array)
		{
			return (array != null) ? array.Length : 0;
		}

		public static int SafeCount<T>(this IList<T> list)
		{
			return (list != null) ? list.Count : 0;
		}

		public static int GetLastIndex<T>(this IList<T> list)
		{
			return list.SafeCount() - 1;
		}

		public static T GetRandomElement<T>(this IList<T> list)
		{
			var count = list.SafeCount();
			return (count > 0) ? list[UnityEngine.Random.Range(0, count)] : default(T);
		}

		public static void Shuffle<T>(this IList<T> list)
		{
			for (var i = list.GetLastIndex(); i > 0; i--)
			{
				var j = UnityEngine.Random.Range(0, i + 1);
				var item = list[i];
				list[i] = list[j];
				list[j] = item;
			}
		}

		public static void SafeInvoke<T>(this Action<T> action, T arg)
		{
			if (action != null)
			{
				action(arg);
			}
		}

		/// <summary>
		/// The first T on an object with the given name in the subtree, the object itself included.
		/// </summary>
		public static T GetComponentInChildren<T>(this Component component, string name, bool includeInactive = false) where T : Component
		{
			foreach (var item in component.GetComponentsInChildren<T>(includeInactive))
			{
				if (item.name == name)
				{
					return item;
				}
			}
			return null;
		}
	}
}
