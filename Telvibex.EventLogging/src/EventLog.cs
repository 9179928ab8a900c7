/*
 * Publishes log entries as Prism pub-sub events. The EventLog methods build a PayloadLogging
 * stamped with local time and publish it through a LoggingEvent that is resolved once from the
 * event aggregator and then cached. A static switch can turn publishing off.
 */
using Prism.Events;
using System;

namespace Telvibex.EventLogging
{
    public abstract class EventLog
    {
        /// <summary>
        /// Publishing starts on and stays on until ActivateIt(false) is called.
        /// </summary>
        private static bool active = true;

        private static LoggingEvent _loggingEvent;
        public static void PublishIt(string context, object value, string nameSpace, ETypeOfLog? typeOfLog = null)
        {
            if (!active) return;

            // The event is resolved lazily on the first publish, so the aggregator must be
            // registered before then.
            if (_loggingEvent == null)
            {
                _loggingEvent = PrismServices.PrismServiceManager.Instance.Resolve<IEventAggregator>().GetEvent<LoggingEvent>();
            }

            _loggingEvent?.Publish(new PayloadLogging() { Context = context, Value = value, TimeStamp = DateTime.Now, Namespace = nameSpace, TypeOfLog = typeOfLog });
        }

        public static void PublishIt(string prefix, string context, object value, string nameSpace, ETypeOfLog? typeOfLog = null)
        {
            // For example, prefix "Db" and context "Open" give the context "Db-Open".
            PublishIt(prefix + "-" + context, value, nameSpace, typeOfLog);
        }

        public static void ActivateIt(bool isActive)
        {
            active = isActive;
        }
    }

    public class LoggingEvent : PubSubEvent<PayloadLogging>
    {

    }

    public class PayloadLogging
    {
        public string Context { get; set; }
        public string Namespace { get; set; }
        public DateTime TimeStamp { get; set; }
        public ETypeOfLog? TypeOfLog { get; set; }
        public object Value { get; set; }
    }

    public enum ETypeOfLog
    {
        Info,
        Warning,
        Error
    }
}
