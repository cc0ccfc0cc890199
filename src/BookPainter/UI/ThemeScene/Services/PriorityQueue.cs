/*
 * Keeps one FIFO queue per priority in a SortedDictionary, so the first key in enumeration order
 * is the lowest priority. Empty queues are removed, so the first key always has an item. Count
 * tracks the items across all queues.
 */
using System.Collections.Generic;

namespace BookPainter.UI.ThemeScene.Services
{
    /// <summary>
    /// Items by priority, the lowest first, in insertion order within a priority. Dequeue on an empty queue gives
    /// default(T) and GetNextPriority gives -1.
    /// </summary>
    public class PriorityQueue<T>
    {
        private readonly SortedDictionary<int, Queue<T>> _queues = new SortedDictionary<int, Queue<T>>();

        public int Count { get; private set; }

        public void Enqueue(T item, int priority)
        {
            Queue<T> queue;
            if (!_queues.TryGetValue(priority, out queue))
            {
                queue = new Queue<T>();
                _queues.Add(priority, queue);
            }
            queue.Enqueue(item);
            Count++;
        }

        public T Dequeue()
        {
            // Only the first, lowest key is used. Its key is removed inside the foreach, which
            // works because the method returns before the enumerator moves again.
            foreach (var pair in _queues)
            {
                var item = pair.Value.Dequeue();
                if (pair.Value.Count == 0)
                {
                    _queues.Remove(pair.Key);
                }
                Count--;
                return item;
            }
            return default(T);
        }

        public int GetNextPriority()
        {
            // After Enqueue(a, 3) and Enqueue(b, 1), this gives 1, and Dequeue gives b.
            foreach (var pair in _queues)
            {
                return pair.Key;
            }
            return -1;
        }
    }
}
