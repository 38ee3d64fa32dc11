/*
 * Declares a read-only indexed collection with a count, plus two-value enums for queue order and
 * height lookup.
 */
using System.Collections.Generic;

namespace Apex.DataStructures
{
    public interface IIndexable<T>
    {
        int count { get; }
        T this[int idx] { get; }
    }

    public enum QueueType
    {
        Min,
        Max
    }

    public enum HeightLookupType
    {
        Dictionary,
        QuadTree
    }
}
