using System;
using System.Collections.Generic;

namespace LinqTools
{
    /// <summary>
    /// The LINQ operators the code uses, without System.Linq.
    /// </summary>
    public static class EnumerableExtensions
    {
        public static T First<T>(this IEnumerable<T> source, Func<T, bool> predicate)
        {
            foreach (var item in source)
            {
                if (predicate(item))
                {
                    return item;
                }
            }
            throw new InvalidOperationException("Sequence contains no matching element");
        }

        public static T FirstOrDefault<T>(this IEnumerable<T> source, Func<T, bool> predicate)
        {
            foreach (var item in source)
            {
                if (predicate(item))
                {
                    return item;
                }
            }
            return default(T);
        }

        public static bool Any<T>(this IEnumerable<T> source, Func<T, bool> predicate)
        {
            foreach (var item in source)
            {
                if (predicate(item))
                {
                    return true;
                }
            }
            return false;
        }

        public static IEnumerable<T> Where<T>(this IEnumerable<T> source, Func<T, bool> predicate)
        {
            foreach (var item in source)
            {
                if (predicate(item))
                {
                    yield return item;
                }
            }
        }

        public static T[] ToArray<T>(this IEnumerable<T> source)
        {
            return new List<T>(source).ToArray();
        }

        public static List<T> ToList<T>(this IEnumerable<T> source)
        {
            return new List<T>(source);
        }

        public static IEnumerable<T> OrderBy<T, TKey>(this IEnumerable<T> source, Func<T, TKey> keySelector)
        {
            var items = new List<T>(source);
            var keys = new List<TKey>(items.Count);
            foreach (var item in items)
            {
                keys.Add(keySelector(item));
            }
            var order = new List<int>(items.Count);
            for (var i = 0; i < items.Count; i++)
            {
                order.Add(i);
            }
            var comparer = Comparer<TKey>.Default;
            order.Sort((a, b) =>
            {
                var result = comparer.Compare(keys[a], keys[b]);
                return result != 0 ? result : a.CompareTo(b);
            });
            foreach (var index in order)
            {
                yield return items[index];
            }
        }
    }
}
