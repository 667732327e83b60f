/*
 * Defines storage for package creators, keyed by integer id: load one or all, save one or many,
 * remove one, or clear them all.
 */
using System.Collections.Generic;
using EvroTro.Services.Data.Models;

namespace EvroTro.Services.Data
{
    public interface IPackagesCreatorsData
    {
        IEnumerable<PackagesCreator> LoadCreators();
        PackagesCreator LoadCreator(int id);
        PackagesCreator SaveCreator(PackagesCreator creator);
        IEnumerable<PackagesCreator> SaveCreators(IEnumerable<PackagesCreator> creators);
        bool RemoveCreator(int id);
        void ClearCreators();
    }
}
