/*
 * Keeps a string-keyed Dictionary together with a parallel list of key/value pairs that records
 * insertion order. The hiding Add, Remove and Clear update both stores, and GetEnumerator walks
 * the list, so a foreach over this type yields pairs in the order they were added. These members
 * only hide the base ones, so calls made through a Dictionary or IDictionary reference change the
 * base table alone and leave the list as it was.
 */
using System;
using System.Collections.Generic;

namespace cg
{
	public class LockableOrderedMap<T> : Dictionary<string, T>
	{
		List<KeyValuePair<string, T>> elements;

		public LockableOrderedMap()
			: base()
		{
			elements = new List<KeyValuePair<string, T>>();
		}

		public LockableOrderedMap(int capacity)
			: base(capacity)
		{
			elements = new List<KeyValuePair<string, T>>(capacity);
		}

		public LockableOrderedMap(IDictionary<string, T> dictionary)
			: base(dictionary)
		{
			elements = new List<KeyValuePair<string, T>>(dictionary.Count);
			// Another ordered map is copied in its insertion order, not in its Keys order.
			LockableOrderedMap<T> ordered = dictionary as LockableOrderedMap<T>;
			if (ordered != null)
			{
				elements.AddRange(ordered.elements);
				return;
			}
			foreach (string key in dictionary.Keys)
			{
				KeyValuePair<string, T> element = new KeyValuePair<string, T>(key, dictionary[key]);
				elements.Add(element);
			}
		}

		/// <summary>
		/// Adopts the given list as its order store instead of rebuilding it from the dictionary's
		/// keys.
		/// </summary>
		private LockableOrderedMap(IDictionary<string, T> dictionary, List<KeyValuePair<string, T>> list)
			: base(dictionary)
		{
			elements = list;
		}

		public LockableOrderedMap<T> Clone()
		{
			// The clone gets its own copy of the order, so adding to one leaves the other as it is.
			return new LockableOrderedMap<T>(this, new List<KeyValuePair<string, T>>(elements));
		}

		public new void Add(string key, T value)
		{
			// base.Add throws on a duplicate key before the list is touched, so the two stores
			// stay in step.
			base.Add(key, value);
			KeyValuePair<string, T> element = new KeyValuePair<string, T>(key, value);
			elements.Add(element);
		}

		public new void Remove(string key)
		{
			base.Remove(key);
			// Drops only the first pair whose key matches; a key absent from the map leaves both
			// stores unchanged.
			for (int i = 0; i < elements.Count; i++)
			{
				KeyValuePair<string, T> element = elements[i];
				if (element.Key == key)
				{
					elements.RemoveAt(i);
					return;
				}
			}
		}

		public new void Clear()
		{
			base.Clear();
			elements.Clear();
		}

		public new List<KeyValuePair<string, T>>.Enumerator GetEnumerator()
		{
			return elements.GetEnumerator();
		}

		/// <summary>
		/// Copies the base Dictionary's Keys collection, so this order is that of the table, not of
		/// the insertion list.
		/// </summary>
		public List<String> GetKeys()
		{
			String[] keys = new String[Count];
			this.Keys.CopyTo(keys, 0);
			List<String> list = new List<String>(keys);
			return list;
		}
	}
}
