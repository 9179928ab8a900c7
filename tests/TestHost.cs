using PolCycleTime.App;
using Telvibex.PrismServices;
using Xunit;

// The tests share the program's singletons and user settings (saved to a file): one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PolCycleTime.Tests
{
    /// <summary>
    /// Starts the program's container once per test run, the way the start does.
    /// </summary>
    public static class TestHost
    {
        private static readonly object Lock = new object();
        private static bool _started;

        public static void Start()
        {
            lock (Lock)
            {
                if (_started) return;
                Bootstrapper.Run();
                _started = true;
            }
        }

        public static T Resolve<T>()
        {
            Start();
            return PrismServiceManager.Instance.Resolve<T>();
        }
    }
}
