/*
 * Keeps element and priority pairs in a list laid out as a binary heap, ordered by the priority
 * type's default comparer. The parent of index i is at (i - 1) / 2, and its children are at 2i + 1
 * and 2i + 2.
 */
using System.Collections;
using System.Collections.Generic;

// Max-priority binary heap: Dequeue returns the element with the highest priority.
public class PriorityQueue<TElement, TPriority> : IEnumerable<TElement> {
	List<KeyValuePair<TElement, TPriority>> heap = new List<KeyValuePair<TElement, TPriority>>();
	IComparer<TPriority> comparer = Comparer<TPriority>.Default;

	public int Count {
		get { return heap.Count; }
	}

	public void Enqueue(TElement element, TPriority priority) {
		heap.Add(new KeyValuePair<TElement, TPriority>(element, priority));
		SiftUp(heap.Count - 1);
	}

	public TElement Dequeue() {
		// On an empty queue, heap[0] throws ArgumentOutOfRangeException.
		TElement top = heap[0].Key;
		RemoveAt(0);
		return top;
	}

	/// <summary>
	/// A linear search that removes only the first match in list order; an element that is not
	/// present is ignored.
	/// </summary>
	public void Remove(TElement element) {
		EqualityComparer<TElement> equal = EqualityComparer<TElement>.Default;
		for (int i = 0; i < heap.Count; i++) {
			if (equal.Equals(heap[i].Key, element)) {
				RemoveAt(i);
				return;
			}
		}
	}

	void RemoveAt(int i) {
		int last = heap.Count - 1;
		// The last pair fills the gap, and it may belong above or below its new spot. Both sifts
		// therefore run, and at most one of them moves it.
		heap[i] = heap[last];
		heap.RemoveAt(last);
		if (i < last) {
			SiftUp(i);
			SiftDown(i);
		}
	}

	bool Above(int a, int b) {
		// Equal priorities do not count as above, so ties never swap.
		return comparer.Compare(heap[a].Value, heap[b].Value) > 0;
	}

	void Swap(int a, int b) {
		KeyValuePair<TElement, TPriority> t = heap[a];
		heap[a] = heap[b];
		heap[b] = t;
	}

	void SiftUp(int i) {
		while (i > 0 && Above(i, (i - 1) / 2)) {
			Swap(i, (i - 1) / 2);
			i = (i - 1) / 2;
		}
	}

	void SiftDown(int i) {
		while (true) {
			int best = i, left = 2 * i + 1, right = left + 1;
			if (left < heap.Count && Above(left, best)) best = left;
			if (right < heap.Count && Above(right, best)) best = right;
			if (best == i) return;
			Swap(i, best);
			i = best;
		}
	}

	public IEnumerator<TElement> GetEnumerator() {
		foreach (KeyValuePair<TElement, TPriority> pair in heap) yield return pair.Key;
	}

	IEnumerator IEnumerable.GetEnumerator() {
		return GetEnumerator();
	}
}
