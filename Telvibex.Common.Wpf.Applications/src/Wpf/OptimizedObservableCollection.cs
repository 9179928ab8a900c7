using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Telvibex.Common.Wpf
{
    public class OptimizedObservableCollection<T> : ObservableCollection<T>
    {
        public OptimizedObservableCollection()
        {
        }

        public OptimizedObservableCollection(IEnumerable<T> collection) : base(collection)
        {
        }
    }
}
