/*
 * Contract for a set of CSV entries that supports lookup by predicate, single and bulk adds, and
 * merging another set with optional duplicate removal. A Diff reports the added and removed
 * entries against another set, using a comparer the caller supplies. The Merge and AddRange
 * overloads with a Func<T, T> also take a callback for each entry.
 */
using System;
using System.Collections.Generic;

namespace DalsaVio._Utils.Csv
{
    /// <summary>
    /// The ICsvEntry constraint lets members use IsValid, Clear and Editable on the stored items.
    /// </summary>
    public interface ICsvEntryCollection<T> : IEnumerable<T>
        where T : ICsvEntry
    {
        int Count { get; }

        IEnumerable<T> FindAll(Predicate<T> findPredicate);

        int Merge(ICsvEntryCollection<T> other, bool removeDuplicates);

        int Merge(ICsvEntryCollection<T> other, bool removeDuplicates, Func<T, T> OnAdd);

        bool Contains(T entry);

        void Add(T entry);

        int AddRange(IEnumerable<T> list);

        int AddRange(IEnumerable<T> list, Func<T, T> onAdd);
        
        IEnumerable<T> Generic();

        void Remove(T entry);

        void Clear();

        void Diff(ICsvEntryCollection<T> other, out IEnumerable<T> added, out IEnumerable<T> removed, IEqualityComparer<T> comparer);

    }
}
