/*
 * Gathers packages for the 1.0.2 database update: every favorite package plus three packages
 * loaded by id, each returned with Downloaded set to false.
 */
using System.Collections.Generic;
using System.Linq;
using EvroTro.Services.Data.Models;
using LiteDB;

namespace EvroTro.Services.Data
{
    public partial class DbVersionUpdate : BaseLiteDbData, IDbVersionUpdate
    {
        private IEnumerable<Package> Get1_0_2()
        {
            var popularity = new List<Package>();

            var nep1 = _packagesData.LoadPackage(100194);
            var nep2 = _packagesData.LoadPackage(100195);
            var pok = _packagesData.LoadPackage(100337);

            // The filter is deferred, so LoadPackages runs only when the foreach enumerates it.
            var packages = _packagesData.LoadPackages().Where(p => p.TypeOfPackage == Package.PackageTypes.Favorite);

            nep1.Downloaded = false;
            nep2.Downloaded = false;
            pok.Downloaded = false;
            foreach (var fav in packages)
            {
                fav.Downloaded = false;
                popularity.Add(fav);
            }

            // The three id-loaded packages come after all favorites in the returned list.
            popularity.Add(nep1);
            popularity.Add(nep2);
            popularity.Add(pok);

            return popularity;
        }
    }
}
