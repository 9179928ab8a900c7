using Prism.Ioc;
using Telvibex.LoggingService;

namespace Telvibex.Common
{
    /// <summary>
    /// Base of the data services: gives them the program's log from the container the start builds.
    /// </summary>
    public abstract class DataServiceBase
    {
        protected readonly ILoggingService _loggingService;

        protected DataServiceBase()
        {
            _loggingService = ContainerLocator.Current.Resolve<ILoggingService>();
        }
    }
}
