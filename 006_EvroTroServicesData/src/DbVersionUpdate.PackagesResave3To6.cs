namespace EvroTro.Services.Data
{
    using System.Collections.Generic;
    using EvroTro.Services.Data.Models;
    using LiteDB;

    public partial class DbVersionUpdate : BaseLiteDbData, IDbVersionUpdate
    {
        /// <summary>
        /// Package steps 3 to 6 change no stored value of their own: each hands back the stored
        /// packages, so that UpgradeDbVersion writes them again under the current document layout
        /// before it stamps the new version.
        /// </summary>
        IEnumerable<Package> UpdatePackageVer3() => _packagesData.LoadPackages();

        IEnumerable<Package> UpdatePackageVer4() => _packagesData.LoadPackages();

        IEnumerable<Package> UpdatePackageVer5() => _packagesData.LoadPackages();

        IEnumerable<Package> UpdatePackageVer6() => _packagesData.LoadPackages();
    }
}
