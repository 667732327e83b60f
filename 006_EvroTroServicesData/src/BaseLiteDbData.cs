/*
 * Supplies LiteDB connection strings for the profile and packages databases, both in shared
 * connection mode.
 */
using LiteDB;
using EvroTro.Core;
using Xamarin.Forms;

namespace EvroTro.Services.Data
{
    public class BaseLiteDbData
    {
        /// <summary>
        /// Each read builds a new object, so changing one returned instance leaves later reads
        /// unaffected.
        /// </summary>
        public ConnectionString ProfileConnection => new ConnectionString(AppConstants.ProfileDatabaseName)
        {
            Connection = ConnectionType.Shared
        };

        public ConnectionString PackageConnection => new ConnectionString(AppConstants.PackagesDatabaseName)
        {
            Connection = ConnectionType.Shared
        };
    }
}
