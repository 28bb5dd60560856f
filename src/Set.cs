/*
 * Keeps each item once and enumerates in insertion order: the HashSet answers membership and
 * rejects duplicates, and the List, appended only when the HashSet accepts, fixes the order.
 */
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// A set that is enumerated in insertion order.
/// </summary>
public class Set<T> : IEnumerable<T> {
	private List<T> items = new List<T>();
	private HashSet<T> index = new HashSet<T>();

	public void add(T item) {
		// A duplicate is dropped silently, so an item keeps the place of its first insertion.
		if (index.Add(item)) {
			items.Add(item);
		}
	}

	public void addRange(IEnumerable<T> range) {
		foreach (T item in range) {
			add(item);
		}
	}

	public bool contains(T item) {
		return index.Contains(item);
	}

	public IEnumerator<T> GetEnumerator() {
		return items.GetEnumerator();
	}

	IEnumerator IEnumerable.GetEnumerator() {
		return GetEnumerator();
	}
}
