// Stands in for Json.NET's IndexOf(predicate) helper in Newtonsoft.Json.Utilities, which Json.NET 13 keeps internal.
using System;
using System.Collections.Generic;

namespace Newtonsoft.Json.Utilities
{
    public static class IndexOfExtensions
    {
        /// <summary>Index of the first item that matches, -1 if none.</summary>
        public static int IndexOf<T>(this IEnumerable<T> list, Func<T, bool> predicate)
        {
            int i = 0;
            foreach (T item in list)
            {
                if (predicate(item)) return i;
                i++;
            }
            return -1;
        }
    }
}
