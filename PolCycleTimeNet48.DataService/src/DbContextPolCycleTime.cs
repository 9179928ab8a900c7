/*
 * Sets up an Entity Framework 6 context over a SQLite database that is opened with SQLCipher
 * encryption and holds the cycle-time data model. The static password and licence key must be
 * assigned before any context is constructed, because the constructor builds the connection from
 * them together with the "PolCycleTime" entry of the application configuration. OnModelCreating
 * then maps each entity to an explicit table name and wires up the foreign-key relationships
 * between units, standards, polymers, moulding materials, additives, machines and their property
 * values, and addresses and places.
 */
using System.Collections.Generic;
using System.Configuration;
using System.Data.Common;
using System.Data.Entity;
using System.Data.Entity.ModelConfiguration.Conventions;
using System.Runtime.CompilerServices;
using Devart.Data.SQLite;
using PolCycleTime.DataModel.Core;

namespace PolCycleTimeNet48.DataService
{
    /// <summary>
    /// Each instance opens its own encrypted connection and disposes it when the context is
    /// disposed.
    /// </summary>
    public class DbContextPolCycleTime : DbContext
    {
        #region variables


        /// <summary>
        /// Shared by every context in the process, so changing it affects only contexts created
        /// afterwards.
        /// </summary>
        private static string cipherLicenceKey;
        private static string cipherPassword;
        #endregion variables

        #region ctor
        /// <summary>
        /// Passing contextOwnsConnection true hands ownership of the freshly built connection to
        /// the context, which closes and disposes it on Dispose.
        /// </summary>
        public DbContextPolCycleTime()
            : base(BuildConnection(), contextOwnsConnection: true)
        {
            // With proxies and lazy loading off, entities are plain objects and navigation
            // properties stay empty unless the query uses Include or the caller loads them
            // explicitly.
            base.Configuration.ProxyCreationEnabled = false;
            base.Configuration.LazyLoadingEnabled = false;

        }
        #endregion ctor


        /// <summary>
        /// Runs once per context construction, reading the static cipher settings at that moment.
        /// </summary>
        private static SQLiteConnection BuildConnection()
        {
            // ConnectionStrings returns null for a missing name, so an absent "PolCycleTime" entry
            // fails here with a NullReferenceException before any database work.
            var connectionString = System.Configuration.ConfigurationManager.ConnectionStrings["PolCycleTime"].ConnectionString;
            // The encryption keywords are appended after the configured string, so the
            // configuration entry should hold only the base settings such as the data source.
            return new SQLiteConnection(connectionString + ";Encryption=SQLCipher;password=" + cipherPassword + ";Encryption License Key=" + cipherLicenceKey);
        }

        #region properties
        /// <summary>
        /// Set both this and CipherPassword before creating the first context, since
        /// BuildConnection reads them during construction.
        /// </summary>
        public static string CipherLicenceKey { get => cipherLicenceKey; set => cipherLicenceKey = value; }
        public static string CipherPassword { get => cipherPassword; set => cipherPassword = value; }
        #region PolCycleTime
        /// <summary>
        /// Set names follow the entity names; the table names actually used are decided in
        /// OnModelCreating.
        /// </summary>
        public virtual DbSet<Einheit> Einheitens { get; set; }
        public virtual DbSet<Fertigungsverfahren> Fertigungsverfahrens { get; set; }
        public virtual DbSet<FormStoff> FormStoffes { get; set; }
        public virtual DbSet<Maschine> Maschinens { get; set; }
        public virtual DbSet<MaschinenEigenschaft> MaschinenEigenschaftens { get; set; }
        public virtual DbSet<MaschinenEigenschaftsWert> MaschinenEigenschaftsWertes { get; set; }
        public virtual DbSet<Norm> Normen { get; set; }
        public virtual DbSet<Polymer> Polymeres { get; set; }
        public virtual DbSet<Stoffeigenschaft> Stoffeigenschaftens { get; set; }
        public virtual DbSet<StoffEigenschaftswert> StoffEigenschaftswertes { get; set; }
        public virtual DbSet<SystemConfiguration> SystemConfigurations { get; set; }
        public virtual DbSet<VerarbeitungsEigenschaft> VerarbeitungsEigenschaftens { get; set; }
        public virtual DbSet<VerarbeitungsEigenschaftsWert> VerarbeitungsEigenschaftsWertes { get; set; }
        public virtual DbSet<ZusatzStoffAnteil> ZusatzStoffAnteiles { get; set; }
        public virtual DbSet<ZusatzStoff> ZusatzStoffes { get; set; }
        public virtual DbSet<Anschrift> Anschriftens { get; set; }
        public virtual DbSet<KontaktInfo> KontaktInfos { get; set; }
        public virtual DbSet<Ort> Ortes { get; set; }
        public static Telvibex.LoggingService.ILoggingService LoggingService { get; set; }

        #endregion PolCycleTime
        #endregion properties

        #region methods
        
        /// <summary>
        /// Entity Framework calls this once per context type and caches the resulting model, so the
        /// mapping is fixed after the first context is used.
        /// </summary>
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // Without pluralization, an entity with no ToTable call maps to a table named after
            // its class; that is the case for Fertigungsverfahren and SystemConfiguration.
            modelBuilder.Conventions.Remove<PluralizingTableNameConvention>();
            // The explicit names below match the existing German plural table names, for example
            // Einheit to Einheiten and Polymer to Polymere.
            modelBuilder.Entity<Einheit>()
              .ToTable("Einheiten");
            modelBuilder.Entity<FormStoff>()
                .ToTable("FormStoffe");
            modelBuilder.Entity<Maschine>()
                .ToTable("Maschinen");
            modelBuilder.Entity<MaschinenEigenschaft>()
                .ToTable("MaschinenEigenschaften");
            modelBuilder.Entity<MaschinenEigenschaftsWert>()
                .ToTable("MaschinenEigenschaftsWerte");
            modelBuilder.Entity<Polymer>()
                .ToTable("Polymere");
            modelBuilder.Entity<StoffEigenschaftswert>()
                .ToTable("StoffEigenschaftswerte");
            modelBuilder.Entity<Stoffeigenschaft>()
              .ToTable("Stoffeigenschaften");
            modelBuilder.Entity<VerarbeitungsEigenschaft>()
                .ToTable("VerarbeitungsEigenschaften");
            modelBuilder.Entity<VerarbeitungsEigenschaftsWert>()
                .ToTable("VerarbeitungsEigenschaftsWerte");
            modelBuilder.Entity<ZusatzStoff>()
                .ToTable("ZusatzStoffe");
            modelBuilder.Entity<ZusatzStoffAnteil>()
                .ToTable("ZusatzStoffAnteile");
            modelBuilder.Entity<Anschrift>()
              .ToTable("Anschriften");
            modelBuilder.Entity<Ort>()
              .ToTable("Orte");
            modelBuilder.Entity<Norm>()
                .ToTable("Normen");
            modelBuilder.Entity<KontaktInfo>()
            .ToTable("KontaktInfos");

            // An Einheit is the optional unit of machine, material and processing properties, so
            // those rows keep a nullable Einheit_Id.
            modelBuilder.Entity<Einheit>()
                .HasMany(e => e.MaschinenEigenschaftens)
                .WithOptional(e => e.Einheiten)
                .HasForeignKey(e => e.Einheit_Id);

            modelBuilder.Entity<Einheit>()
                .HasMany(e => e.Stoffeigenschaftens)
                .WithOptional(e => e.Einheiten)
                .HasForeignKey(e => e.Einheit_Id);

            modelBuilder.Entity<Einheit>()
                .HasMany(e => e.VerarbeitungsEigenschaftens)
                .WithOptional(e => e.Einheiten)
                .HasForeignKey(e => e.Einheit_Id);

            // Required relationships such as this one give the dependent a non-nullable key, and
            // the default cascade-delete convention stays active, so deleting a
            // Fertigungsverfahren also removes its VerarbeitungsEigenschaften.
            modelBuilder.Entity<Fertigungsverfahren>()
                .HasMany(e => e.VerarbeitungsEigenschaftens)
                .WithRequired(e => e.Fertigungsverfahren)
                .HasForeignKey(e => e.FertigungsVerfahren_Id);

            modelBuilder.Entity<FormStoff>()
                .HasMany(e => e.StoffEigenschaftswertes)
                .WithOptional(e => e.FormStoffe)
                .HasForeignKey(e => e.FormStoff_Id);

            modelBuilder.Entity<FormStoff>()
                .HasMany(e => e.VerarbeitungsEigenschaftsWertes)
                .WithOptional(e => e.FormStoffe)
                .HasForeignKey(e => e.FormStoff_Id);

            modelBuilder.Entity<FormStoff>()
                .HasMany(e => e.ZusatzStoffAnteiles)
                .WithOptional(e => e.FormStoffe)
                .HasForeignKey(e => e.FormStoff_Id);

            modelBuilder.Entity<Maschine>()
                .HasMany(e => e.MaschinenEigenschaftsWertes)
                .WithOptional(e => e.Maschinen)
                .HasForeignKey(e => e.Maschine_Id);

            // Each MaschinenEigenschaftsWert must point to its property definition through
            // Eigenschaft_Id, while the machine link above is optional.
            modelBuilder.Entity<MaschinenEigenschaft>()
                .HasMany(e => e.MaschinenEigenschaftsWertes)
                .WithRequired(e => e.MaschinenEigenschaften)
                .HasForeignKey(e => e.Eigenschaft_Id);

            modelBuilder.Entity<Norm>()
                .HasMany(e => e.FormStoffes)
                .WithOptional(e => e.Norman)
                .HasForeignKey(e => e.Norm_Id);

            modelBuilder.Entity<Norm>()
                .HasMany(e => e.MaschinenEigenschaftens)
                .WithOptional(e => e.Norman)
                .HasForeignKey(e => e.Norm_Id);

            // Stoffeigenschaft and VerarbeitungsEigenschaft refer to their test standard through
            // differently cased key properties, Pruefnorm_Id and PruefNorm_Id, and each must be
            // used as written.
            modelBuilder.Entity<Norm>()
                .HasMany(e => e.Stoffeigenschaftens)
                .WithOptional(e => e.Norman)
                .HasForeignKey(e => e.Pruefnorm_Id);

            modelBuilder.Entity<Norm>()
                .HasMany(e => e.VerarbeitungsEigenschaftens)
                .WithOptional(e => e.Normen)
                .HasForeignKey(e => e.PruefNorm_Id);

            // Every FormStoff must belong to a Polymer, so deleting a Polymer cascades to its
            // moulding materials.
            modelBuilder.Entity<Polymer>()
                .HasMany(e => e.FormStoffes)
                .WithRequired(e => e.Polymere)
                .HasForeignKey(e => e.Polymer_Id);

            modelBuilder.Entity<Stoffeigenschaft>()
                .HasMany(e => e.StoffEigenschaftswertes)
                .WithRequired(e => e.Stoffeigenschaften)
                .HasForeignKey(e => e.Eigenschaft_Id);

            modelBuilder.Entity<VerarbeitungsEigenschaft>()
                .HasMany(e => e.VerarbeitungsEigenschaftsWertes)
                .WithOptional(e => e.VerarbeitungsEigenschaften)
                .HasForeignKey(e => e.VerarbeitungsEigenschaft_Id);

            // StoffEigenschaftswert carries three independent links: optional FormStoff, required
            // Stoffeigenschaft and this optional ZusatzStoff.
            modelBuilder.Entity<ZusatzStoff>()
                .HasMany(e => e.StoffEigenschaftswertes)
                .WithOptional(e => e.ZusatzStoffe)
                .HasForeignKey(e => e.FormmasseZusatzStoff_Id);

            // ZusatzStoffAnteil reuses the FormmasseZusatzStoff_Id key name but, unlike the
            // relationship above, makes the additive mandatory.
            modelBuilder.Entity<ZusatzStoff>()
                .HasMany(e => e.ZusatzStoffAnteiles)
                .WithRequired(e => e.ZusatzStoffe)
                .HasForeignKey(e => e.FormmasseZusatzStoff_Id);
            // An Anschrift can be shared by several KontaktInfo rows, which in turn may be the
            // manufacturer contact of machines.
            modelBuilder.Entity<Anschrift>()
                .HasMany(e => e.KontaktInfos)
                .WithOptional(e => e.Anschriften)
                .HasForeignKey(e => e.WohnOrtOderFirmenAnschrift_Id);
            modelBuilder.Entity<KontaktInfo>()
                .HasMany(e => e.Maschinens)
                .WithOptional(e => e.KontaktInfo)
                .HasForeignKey(e => e.HerstellerKontaktInfo_Id);
            // Every Anschrift must reference an Ort through Ort_Id.
            modelBuilder.Entity<Ort>()
                .HasMany(e => e.Anschriften)
                .WithRequired(e => e.Orte)
                .HasForeignKey(e => e.Ort_Id);
            // Self-reference that builds a place hierarchy: a root Ort has a null Parent_Id, and
            // each child lists under the Orte collection of its parent.
            modelBuilder.Entity<Ort>()
                .HasMany(e => e.Orte)
                .WithOptional(e => e.Parent)
                .HasForeignKey(e => e.Parent_Id);
        }
        
        #endregion methods
    }
}
