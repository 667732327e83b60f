/*
 * Defines storage for the user's own packages, keyed by integer id: load one or all, save one or
 * many, remove a package or only its files, and save or load last-played package records.
 */
using System.Collections.Generic;
using EvroTro.Services.Data.Models;

namespace EvroTro.Services.Data
{
    public interface IMyPackagesData
    {
        IEnumerable<MyPackage> LoadPackages();
        MyPackage LoadPackage(int id);
        MyPackage SavePackage(MyPackage package);
        IEnumerable<MyPackage> SavePackages(IEnumerable<MyPackage> packages);
        bool RemovePackage(int id);
        bool RemovePackageFiles(int packageId);
        bool SaveLastPlayPackage(MyLastPlayPackage lastPlayPackage);
        IEnumerable<MyLastPlayPackage> LoadLastPlayPackage();
    }
}
