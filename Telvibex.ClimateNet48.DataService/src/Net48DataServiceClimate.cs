/*
 * Reads climate records and configuration entries from the encrypted database. The constructor
 * pushes the credentials and logging service into DbContextClimate's static properties, so an
 * instance must exist before any context opens. Each read then uses its own context, disposed when
 * its using block ends.
 */
using Telvibex.Common;
using Telvibex.DataModel.Core.Climate;
using System.Collections.Generic;
using System.Linq;

namespace Telvibex.ClimateNet48.DataService
{
    public class Net48DataServiceClimate : DataServiceBase
    {
        public Net48DataServiceClimate() : base()
        {
            var password = FnWrapper.GetT56ffgHm();
            var licence = FnWrapper.GetAXsdfrTTz7();

            DbContextClimate.LoggingService = _loggingService;
            DbContextClimate.CipherPassword = password;
            DbContextClimate.CipherLicenceKey = licence;
        }

        public List<KlimaDaten> ReadAlleKlimaDaten()
        {
            using (var db = new DbContextClimate())
            {
                // ToList runs the query before disposal closes the connection.
                return db.KlimaDatens.ToList();
            }
        }

        public KlimaDaten ReadKlimaData(long klimaDataId)
        {
            using (var db = new DbContextClimate())
            {
                // Returns null when no row matches and throws if several do.
                return db.KlimaDatens.SingleOrDefault(k => k.Id == klimaDataId);
            }
        }

        public SystemConfiguration ReadSystemConfiguration(string section, string key)
        {
            using (var db = new DbContextClimate())
            {
                // Likewise, a duplicated section and key pair throws rather than picking one.
                return db.SystemConfigurations.SingleOrDefault(m => m.Section == section && m.Key == key);
            }
        }
    }
}
