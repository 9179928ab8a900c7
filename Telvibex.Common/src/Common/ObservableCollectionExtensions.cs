using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace Telvibex.Common
{
    public static class ObservableCollectionExtensions
    {
        /// <summary>
        /// Removes every item the predicate matches, one Remove (and one change notification) each;
        /// returns how many were removed.
        /// </summary>
        public static int RemoveAll<T>(this ObservableCollection<T> collection, Func<T, bool> predicate)
        {
            var toRemove = collection.Where(predicate).ToList();
            foreach (var item in toRemove)
                collection.Remove(item);
            return toRemove.Count;
        }
    }
}
