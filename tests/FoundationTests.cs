/*
 * Checks the program's shared container after start-up: services resolve to the expected types and
 * single instances, missing types fall back to null or a given default, a published log entry
 * reaches a LoggingEvent subscriber with its fields intact, and both language assemblies return
 * their resource texts.
 */
using System.Collections.Generic;
using System.Globalization;
using Prism.Events;
using Telvibex.EventLogging;
using Telvibex.LoggingService;
using Telvibex.PrismServices;
using Xunit;

namespace PolCycleTime.Tests
{
    public class FoundationTests
    {
        public interface IProbe { }

        public class Probe : IProbe { }

        /// <summary>
        /// Kept out of the container on purpose, so the tests can exercise resolution of a type
        /// that has no registration.
        /// </summary>
        public interface INeverRegistered { }

        [Fact]
        public void StartRegistersServicesThatResolveBack()
        {
            // Start runs the bootstrapper only on its first call, so each test can call it without
            // depending on test order.
            TestHost.Start();
            var manager = PrismServiceManager.Instance;

            Assert.IsType<FileLoggingService>(manager.Resolve<ILoggingService>());
            Assert.Same(manager.Resolve<IEventAggregator>(), manager.Resolve<IEventAggregator>());
            Assert.True(manager.IsTypeRegistered(typeof(ILoggingService)));

            // Registered with an empty name and singleton: true, so two resolutions below must
            // return one shared object.
            manager.RegisterType<IProbe, Probe>("", singleton: true);
            Assert.Same(manager.Resolve<IProbe>(), manager.Resolve<IProbe>());
        }

        [Fact]
        public void ResolveOrDefaultTellsRegisteredFromMissing()
        {
            TestHost.Start();
            var manager = PrismServiceManager.Instance;

            Assert.NotNull(manager.ResolveOrDefault<ILoggingService>());
            Assert.Null(manager.ResolveOrDefault<INeverRegistered>());
            // With no registration, the second type argument supplies the instance, here a
            // NeverRegisteredDefault.
            Assert.IsType<NeverRegisteredDefault>(manager.Resolve<INeverRegistered, NeverRegisteredDefault>());
        }

        public class NeverRegisteredDefault : INeverRegistered { }

        [Fact]
        public void EventLogReachesLoggingEventSubscriber()
        {
            var received = new List<PayloadLogging>();
            // TestHost.Resolve starts the container first, so this test also works when it runs
            // alone.
            TestHost.Resolve<IEventAggregator>().GetEvent<LoggingEvent>().Subscribe(received.Add);

            // The first two arguments are joined with a hyphen into Context: "Db" and "Open"
            // become "Db-Open".
            EventLog.PublishIt("Db", "Open", 42, "Tests", ETypeOfLog.Warning);

            // Filters on the namespace because the shared aggregator can also carry entries
            // published by other code.
            var entry = Assert.Single(received, p => p.Namespace == "Tests");
            Assert.Equal("Db-Open", entry.Context);
            Assert.Equal(42, entry.Value);
            Assert.Equal(ETypeOfLog.Warning, entry.TypeOfLog);
        }

        [Fact]
        public void ResourceStringsLoadTheDesignerTexts()
        {
            // Invariant culture makes both resource classes return their neutral texts whatever
            // the machine's culture is.
            var culture = CultureInfo.InvariantCulture;
            Telvibex.DralaLin.Language.Properties.Resources.Culture = culture;
            PolCycleTime.Language.Properties.Resources.Culture = culture;

            Assert.Equal("0 (kein Angußabfall)", Telvibex.DralaLin.Language.Properties.Resources._0__kein_Angußabfall_);
            Assert.Equal("Die SG-Maschine kann im Moment nicht gelöscht werden, da sie im aktuellen Projekt verwendet wird!",
                PolCycleTime.Language.Properties.Resources.Die_SG_Maschine_kann_im_Moment_nicht_gelöscht_werden__da_sie_im_aktuellen_Projekt_verwendet_wird_);
        }
    }
}
