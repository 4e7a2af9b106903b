/*
 * Keeps values in insertion order in a linked list, while a dictionary maps each value to its node
 * so that removing a given value needs no scan of the list.
 */
using System.Collections.Generic;

namespace MonoDroid.UrlImageStore
{
	public class IndexedLinkedList<T>
	{
		private LinkedList<T> data = new LinkedList<T>();
		private Dictionary<T, LinkedListNode<T>> index = new Dictionary<T, LinkedListNode<T>>();

		public int Count
		{
			get { return data.Count; }
		}

		public T First
		{
			get { return data.First.Value; }
		}

		public void Add(T value)
		{
			// Adding a value that is already present appends a second node and points the index at
			// it, which leaves the older node unindexed.
			index[value] = data.AddLast(value);
		}

		public void RemoveFirst()
		{
			index.Remove(data.First.Value);
			data.RemoveFirst();
		}

		public void Remove(T value)
		{
			LinkedListNode<T> node;
			if (index.TryGetValue(value, out node))
			{
				data.Remove(node);
				index.Remove(value);
			}
		}

		public void Clear()
		{
			data.Clear();
			index.Clear();
		}
	}
}
