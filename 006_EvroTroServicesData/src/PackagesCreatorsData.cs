/*
 * Stores package creators in LiteDB and keeps the full list in memory. Each method opens and
 * disposes its own LiteRepository on PackageConnection. The list is read once into a field, and
 * saves and removals through this class clear and refill it. ClearCreators removes every creator
 * one by one through RemoveCreator.
 */
using System.Collections.Generic;
using System.Linq;
using EvroTro.Core;
using EvroTro.Services.Data.Models;
using LiteDB;

namespace EvroTro.Services.Data
{
    public class PackagesCreatorsData : BaseLiteDbData, IPackagesCreatorsData
    {		
		/// <summary>
		/// Creators store their Packages as references to documents in another collection, and Id
		/// is generated on insert.
		/// </summary>
		static PackagesCreatorsData()
		{
		    BsonMapper.Global.Entity<PackagesCreator>()
				.DbRef(creator => creator.Packages)
				.Id(creat => creat.Id, true);
		}

        IEnumerable<PackagesCreator> _packageCreators;
        public IEnumerable<PackagesCreator> LoadCreators()
        {
            if(_packageCreators == null)
            {
                using (var db = new LiteRepository(PackageConnection))
                {
                    // Include fills the referenced packages; without it each would hold only its
                    // id.
                    _packageCreators = db.Query<PackagesCreator>().Include(creator => creator.Packages).ToArray();
                }
            }

            return _packageCreators;
        }

        /// <summary>
        /// Bypasses the cache and returns null when no creator has this id.
        /// </summary>
        public PackagesCreator LoadCreator(int id)
        {
            using (var db = new LiteRepository(PackageConnection))
            {
                return db.Query<PackagesCreator>()
                        .Include(creator => creator.Packages)
                        .Where(creator => creator.Id == id).FirstOrDefault();
            }
        }

        public PackagesCreator SaveCreator(PackagesCreator creator)
        {
            using (var db = new LiteRepository(PackageConnection))
            {                
                if (creator != null)
                {
                    db.Upsert(creator);
                    ReloadCreators();
                }
            }
            return creator;
        }

        public IEnumerable<PackagesCreator> SaveCreators(IEnumerable<PackagesCreator> creators)
        {
            using (var db = new LiteRepository(PackageConnection))
            {  
                // Materialized so the check and the upsert enumerate the same items once; null or
                // empty input writes nothing.
                creators = creators != null ? creators.ToArray() : null;
                if (creators != null && creators.Any())
                {
                    db.Upsert(creators);
                    ReloadCreators();
                }         
                    
            }

            return creators;
        }

        public bool RemoveCreator(int id)
        {
            bool result = false;
            using (var db = new LiteRepository(PackageConnection))
            {
                if (db.Delete<PackagesCreator>(id))
                {
                    result = true;
                }
            }
            // Reloads even when no record was deleted.
            ReloadCreators();
            return result;
        }

        public void ReloadCreators()
        {
            _packageCreators = null;
            LoadCreators();
        }

        public void ClearCreators()
        {
            var allCreators = LoadCreators();
            // Loops over the array taken before the first removal. Each RemoveCreator replaces the
            // field with a new array and leaves this one intact, so N creators cost N full
            // reloads.
            foreach (var pc in allCreators)
            {
                RemoveCreator(pc.Id);
            }
        }
    }
}
