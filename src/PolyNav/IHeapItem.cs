/*
 * Heap elements compare among themselves and track their own heap slot.
 */
using System;

namespace PolyNav {
    public interface IHeapItem<T> : IComparable<T> {
        int heapIndex {
            get;
            set;
        }
    }
}
