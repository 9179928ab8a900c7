// Stand-in for Devart's Entity Framework 6 provider services (Devart.Data.SQLite.Entity), which no registry here
// serves. It hands everything to the served System.Data.SQLite.EF6 provider services; only the provider manifest is
// built here, because System.Data.SQLite.EF6 1.0.115.5 builds it through SQLiteConnection.ParseConnectionString
// (string, bool, bool), a method System.Data.SQLite 2.0.4 no longer has. Registered in App.config for the invariant
// name "System.Data.SQLite".
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Core.Common.CommandTrees;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Xml;
using System.Data.SQLite.EF6;

namespace Devart.Data.SQLite.Entity
{
    public sealed class SQLiteEntityProviderServices : DbProviderServices
    {
        public static readonly SQLiteEntityProviderServices Instance = new SQLiteEntityProviderServices();

        private static readonly DbProviderServices Inner =
            (DbProviderServices)((IServiceProvider)SQLiteProviderFactory.Instance).GetService(typeof(DbProviderServices));

        protected override DbCommandDefinition CreateDbCommandDefinition(DbProviderManifest providerManifest, DbCommandTree commandTree)
        {
            return Inner.CreateCommandDefinition(providerManifest, commandTree);
        }

        protected override string GetDbProviderManifestToken(DbConnection connection)
        {
            return Inner.GetProviderManifestToken(connection);
        }

        /// <summary>
        /// Builds System.Data.SQLite.EF6's own manifest without its constructor: the manifest XML from the EF6
        /// assembly, then the options (date format, GUID storage) read from the token, a connection string.
        /// </summary>
        protected override DbProviderManifest GetDbProviderManifest(string manifestToken)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
            var manifestType = typeof(SQLiteProviderFactory).Assembly.GetType("System.Data.SQLite.EF6.SQLiteProviderManifest", true);
            var manifest = FormatterServices.GetUninitializedObject(manifestType);

            var xml = (XmlReader)manifestType.GetMethod("GetProviderManifest", flags).Invoke(null, null);
            typeof(DbXmlEnabledProviderManifest).GetConstructor(flags, null, new[] { typeof(XmlReader) }, null).Invoke(manifest, new object[] { xml });

            var options = new SortedList<string, string>(StringComparer.OrdinalIgnoreCase);
            var builder = new DbConnectionStringBuilder { ConnectionString = manifestToken ?? string.Empty };
            foreach (var key in builder.Keys.Cast<string>())
                options[key] = Convert.ToString(builder[key]);
            manifestType.GetMethod("SetFromOptions", flags).Invoke(manifest, new object[] { options });

            return (DbProviderManifest)manifest;
        }
    }
}
