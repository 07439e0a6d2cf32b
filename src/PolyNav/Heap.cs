/*
 * A binary min-heap of items kept in an array laid out as a tree: slot i has children at 2i+1 and
 * 2i+2 and its parent at (i-1)/2. Each item records its own slot in heapIndex. Add and UpdateItem
 * move an item up past costlier parents. RemoveFirst moves the last item to the root and sifts it
 * down. Swap keeps the array and every heapIndex in step, which Contains relies on.
 */
namespace PolyNav
{

    /// <summary>
    /// A binary min-heap: the item that CompareTo puts first comes out first.
    /// </summary>
    public class Heap<T> where T : IHeapItem<T>
    {
        T[] items;
        int count;

        public Heap(int maxSize)
        {
            // The capacity is fixed: an Add past maxSize items throws, and RemoveFirst needs Count
            // above zero.
            items = new T[maxSize];
        }

        public int Count { get { return count; } }

        public void Add(T item)
        {
            item.heapIndex = count;
            items[count++] = item;
            SortUp(item);
        }

        public T RemoveFirst()
        {
            var first = items[0];
            var last = items[--count];
            items[count] = default(T);
            if (count > 0)
            {
                items[0] = last;
                last.heapIndex = 0;
                SortDown(last);
            }
            return first;
        }

        // For an item whose cost has gone down.
        public void UpdateItem(T item)
        {
            SortUp(item);
        }

        public bool Contains(T item)
        {
            // heapIndex may be left over from an earlier search, so the slot must really hold item.
            var i = item.heapIndex;
            return i >= 0 && i < count && ReferenceEquals(items[i], item);
        }

        void SortUp(T item)
        {
            while (item.heapIndex > 0 && item.CompareTo(items[(item.heapIndex - 1) / 2]) < 0)
            {
                Swap(item, items[(item.heapIndex - 1) / 2]);
            }
        }

        void SortDown(T item)
        {
            while (item.heapIndex * 2 + 1 < count)
            {
                var child = item.heapIndex * 2 + 1;
                if (child + 1 < count && items[child + 1].CompareTo(items[child]) < 0)
                {
                    child++;
                }
                // On a tie the sift stops, so an equal child stays below.
                if (items[child].CompareTo(item) >= 0)
                {
                    return;
                }
                Swap(item, items[child]);
            }
        }

        void Swap(T a, T b)
        {
            items[a.heapIndex] = b;
            items[b.heapIndex] = a;
            var i = a.heapIndex;
            a.heapIndex = b.heapIndex;
            b.heapIndex = i;
        }
    }

}
