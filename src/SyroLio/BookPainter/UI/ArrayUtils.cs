using System;

namespace BookPainter.UI
{
    /// <summary>
    /// Array search by Equals; -1 when absent.
    /// </summary>
    public static class ArrayUtils
    {
        public static int IndexOf<T>(T[] array, T value)
        {
            return Array.IndexOf(array, value);
        }
    }
}
