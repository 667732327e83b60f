/*
 * Builds the lists of package records that two database version updates change, with one private
 * method per version. Each method loads packages from _packagesData, changes their fields in
 * memory and returns the changed objects; neither method saves anything itself. Version 1 renames
 * a fixed set of Dutch ("NL") packages and resets the Downloaded flag on two tutorial packages.
 * Version 2 resets Downloaded on four specific packages and clears IsVip on every package whose
 * language is not "NL".
 */
using System.Collections.Generic;
using System.Linq;
using EvroTro.Services.Data.Models;

namespace EvroTro.Services.Data
{
    public partial class DbVersionUpdate : BaseLiteDbData, IDbVersionUpdate
    {
        private IEnumerable<Package> Version1PackagesUpdate()
        {
            var list = new List<Package>();

            //Get tutorial packages
            var tutorialPackage1 = _packagesData.LoadPackage(100194);
            // Both tutorial packages are loaded before the loop, and their language is never
            // checked.
            var tutorialPackage2 = _packagesData.LoadPackage(100195);

            // Update packages title
            foreach (var package in _packagesData.LoadPackages().Where(p => p.Language == "NL"))
            {
                // Only the eleven ids listed are renamed and added to the list; any other NL
                // package is left unchanged and is not returned.
                switch (package.Id)
                {
                    case 100314:
                        package.Title = package.TanslationTitle = "Basis 1 - Hallo";
                        list.Add(package);
                        break;
                    case 100315:
                        package.Title = package.TanslationTitle = "Basis 2 - Wat ben je aan het doen?";
                        list.Add(package);
                        break;
                    case 100324:
                        package.Title = package.TanslationTitle = "Basis 11 - Vragen stellen (2)";
                        list.Add(package);
                        break;
                    case 100325:
                        package.Title = package.TanslationTitle = "Basis 12 - Samenvatting";
                        list.Add(package);
                        break;

                    case 100317:
                        package.Title = package.TanslationTitle = "Basis 4 - Het weer";
                        list.Add(package);
                        break;
                    case 100318:
                        package.Title = package.TanslationTitle = "Basis 5 - Ontmoetingen";
                        list.Add(package);
                        break;
                    case 100319:
                        package.Title = package.TanslationTitle = "Basis 6 - Op de markt (1)";
                        list.Add(package);
                        break;
                    case 100320:
                        package.Title = package.TanslationTitle = "Basis 7 - Op de markt (2)";
                        list.Add(package);
                        break;

                    case 100321:
                        package.Title = package.TanslationTitle = "Basis 8 - De dag en de week";
                        list.Add(package);
                        break;

                    case 100322:
                        package.Title = package.TanslationTitle = "Basis 9 - Vragen stellen (1)";
                        list.Add(package);
                        break;
                    case 100323:
                        package.Title = package.TanslationTitle = "Basis 10 - Taalspelletjes";
                        list.Add(package);
                        break;
                }
            }

            // Reconfigure tutorial packages
            tutorialPackage1.Downloaded = false;
            // Setting Downloaded to false on these two makes them count as not downloaded again.
            tutorialPackage2.Downloaded = false;

            // add extra packages
            list.Add(tutorialPackage1);
            // The tutorial packages come after the renamed ones, so the list holds at most
            // thirteen entries.
            list.Add(tutorialPackage2);

            return list;
        }

        private IEnumerable<Package> Version2PackagesUpdate()
        {
            var list = new List<Package>();

            // Get specific packages 
            var recommendationPackage = _packagesData.LoadPackage(100198);
            var postModPackage = _packagesData.LoadPackage(100199);
            var myPackagesPackage = _packagesData.LoadPackage(100300);
            var currentCasePackage = _packagesData.LoadPackage(100301);
            // Where is evaluated lazily, so the query only runs at the foreach below.
            var regularPackages = _packagesData.LoadPackages().Where(p => p.Language != "NL");

            // Reconfigure specific packages 
            recommendationPackage.Downloaded = false;
            postModPackage.Downloaded = false;
            myPackagesPackage.Downloaded = false;
            // These four are reset whatever their language or VIP flag.
            currentCasePackage.Downloaded = false;

            // Add specific packages 
            list.Add(recommendationPackage);
            list.Add(postModPackage);
            list.Add(myPackagesPackage);
            list.Add(currentCasePackage);

            // Add regular packages
            foreach (var item in regularPackages)
            {
                // Only the non-NL packages get IsVip cleared; the four specific packages above
                // keep their IsVip value unless they also match this query.
                item.IsVip = false;
                list.Add(item);
            }

            // If one of the four specific packages is not "NL", the query also returns it, so its
            // id can appear twice in the list.
            return list;
        }
    }
}
