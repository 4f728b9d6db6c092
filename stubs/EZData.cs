// Stand-in for the EZData binding kit: contexts, bindable properties and collections. There is no
// screen here, so nothing is bound; the values are kept for whoever reads them.
using System.Collections.Generic;

namespace EZData
{
	public class Context
	{
	}

	public class MonoBehaviourContext : UnityEngine.MonoBehaviour
	{
	}

	public class Property<T>
	{
		T value;

		public Property()
		{
		}

		public Property(T value)
		{
			this.value = value;
		}

		public T GetValue()
		{
			return value;
		}

		public void SetValue(T value)
		{
			this.value = value;
		}
	}

	public class Collection<T>
	{
		readonly List<T> items = new List<T>();

		/// <summary>
		/// Add does nothing once Count reaches it; 0 means no cap.
		/// </summary>
		public int MaxHasCount { get; set; }

		public int Count { get { return items.Count; } }

		public void Add(T item)
		{
			if (MaxHasCount == 0 || items.Count < MaxHasCount)
			{
				items.Add(item);
			}
		}

		public T GetItem(int index)
		{
			return items[index];
		}

		/// <summary>
		/// Lays the bound grid out again; without a screen there is nothing to lay out.
		/// </summary>
		public void Reposition()
		{
		}
	}
}
