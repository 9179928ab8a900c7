/*
 * Opens an Entity Framework context over an SQLCipher-encrypted SQLite database, building each
 * connection from the "Climate" connection string plus a password and licence key held in static
 * fields. Those statics are shared by every instance, so callers must set them before the first
 * context is created. The model maps both entity sets to explicitly named tables.
 */
using System.Data.Entity;
using Devart.Data.SQLite;
using System.Configuration;
using Telvibex.DataModel.Core.Climate;
using Telvibex.LoggingService;
using System.Data.Entity.ModelConfiguration.Conventions;

namespace Telvibex.ClimateNet48.DataService
{
    public class DbContextClimate : DbContext
    {
        private static string cipherLicenceKey;
        private static string cipherPassword;

        /// <summary>
        /// Passing true makes the context own the connection and dispose it along with itself; with
        /// proxies and lazy loading off, entities stay plain objects that remain usable after
        /// disposal.
        /// </summary>
        public DbContextClimate() : base(BuildConnection(), true)
        {
            Configuration.ProxyCreationEnabled = false;
            Configuration.LazyLoadingEnabled = false;
        }

        private static SQLiteConnection BuildConnection()
        {
            // Throws if the configuration file has no "Climate" entry.
            var basic = ConfigurationManager.ConnectionStrings["Climate"].ConnectionString;
            return new SQLiteConnection(basic + ";Encryption=SQLCipher;password=" + cipherPassword + ";Encryption License Key=" + cipherLicenceKey);
        }

        public static string CipherLicenceKey
        {
            get { return cipherLicenceKey; }
            set { cipherLicenceKey = value; }
        }

        public static string CipherPassword
        {
            get { return cipherPassword; }
            set { cipherPassword = value; }
        }

        public virtual DbSet<KlimaDaten> KlimaDatens { get; set; }
        public virtual DbSet<SystemConfiguration> SystemConfigurations { get; set; }
        public static ILoggingService LoggingService { get; set; }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            modelBuilder.Conventions.Remove<PluralizingTableNameConvention>();
            modelBuilder.Entity<KlimaDaten>().ToTable("KlimaDatens");
            modelBuilder.Entity<SystemConfiguration>().ToTable("SystemConfigurations");
        }
    }
}
