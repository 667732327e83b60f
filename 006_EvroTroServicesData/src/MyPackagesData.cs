/*
 * Stores the user's packages and last-played markers in LiteDB and keeps in-memory copies of both
 * lists. Each method opens its own LiteRepository on PackageConnection and disposes it before
 * returning. Each full list is read once into a field and served from there. Each write made
 * through this class clears and refills the matching field, so later reads reflect it. Removing a
 * package first deletes its words' audio from file storage and disk, then deletes the record.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using EvroTro.Core;
using EvroTro.Services.Data.Models;
using LiteDB;

namespace EvroTro.Services.Data
{
	public class MyPackagesData : BaseLiteDbData, IMyPackagesData
	{                
		/// <summary>
		/// Runs once per type before first use. On the global mapper, Package is stored as a
		/// reference to a document in its own collection rather than embedded, and Id is generated
		/// on insert.
		/// </summary>
		static MyPackagesData()
		{
			BsonMapper.Global.Entity<MyPackage>()
				.DbRef(pack => pack.Package)
				.Id(pack => pack.Id, true);
		}
		
		/// <summary>
		/// Cached result of LoadPackages; null means it must be read from the database again.
		/// </summary>
		IEnumerable<MyPackage> _myPackages;
		IEnumerable<MyLastPlayPackage> _lastPlayPackages;
		public IEnumerable<MyPackage> LoadPackages()
		{
			if(_myPackages == null)
			{
				using (var db = new LiteRepository(PackageConnection))
				{
					// Without the two Include calls, the referenced Package and its Creator would
					// come back holding only their ids.
					_myPackages = db.Query<MyPackage>()
					.Include(packg => packg.Package)
					.Include(packg => packg.Package.Creator)
					.ToArray();
				}
			}

		    return _myPackages;
		}

        /// <summary>
        /// Reads straight from the database, not the cache, and returns null when no record has
        /// this id.
        /// </summary>
        public MyPackage LoadPackage(int id)
        {
            using (var db = new LiteRepository(PackageConnection))
            {
                return db.Query<MyPackage>()
                    .Include(packg => packg.Package)
                    .Include(packg => packg.Package.Creator)
                    .Where(packg => packg.Id == id).FirstOrDefault();
            }
        }

		public MyPackage SavePackage(MyPackage package)
		{
			using (var db = new LiteRepository(PackageConnection))
			{	
				// A null argument writes nothing and is returned as null.
				if (package != null)
				{
					db.Upsert(package);
					ReloadPackages();
				}
			}
			return package;
		}

	    public IEnumerable<MyPackage> SavePackages(IEnumerable<MyPackage> packages)
	    {
            using (var db = new LiteRepository(PackageConnection))
            {
                // Materialized once so Any and Upsert don't enumerate a lazy sequence twice; this
                // array is what gets returned.
                packages = packages != null ? packages.ToArray() : null;
                if (packages != null && packages.Any() )
                {
                    db.Upsert(packages);
                    ReloadPackages();
                }			    
            }
	        return packages;
	    }

        public bool RemovePackage(int id)
		{
		    bool result = false;
		    using (var db = new LiteRepository(PackageConnection))
            {
                // The record is deleted only after its audio files are removed; the cache is
                // reloaded whether or not anything was deleted.
                if (RemovePackageFiles(id))
                {
                    if (db.Delete<MyPackage>(id))
                    {
                        result = true;
                    }                    
                }                		
			}
            ReloadPackages();
            return result;
		}

        public void ReloadPackages()
        {
            _myPackages = null;
            LoadPackages();
        }

        public bool RemovePackageFiles(int packageId)
        {
            using (var db = new LiteRepository(PackageConnection))
            {
                var fullPackage = LoadPackage(packageId);
                // A package that no longer exists counts as success, since there is nothing to
                // delete.
                if (fullPackage == null)
                    return true;
                var words = fullPackage.Package.Words;
                for (var i = 0; i < words.Length; i++)
                {
                    var word = words[i];                                        
                    // The file-storage id is the stored Ogg path with the directory and type
                    // constants stripped out.
                    db.Database.FileStorage.Delete(word.OggAudioPath.Replace(AppFileConstants.OggDirectory, string.Empty).Replace(AppFileConstants.MusicType, string.Empty));
                    // Downloads store only the .ogg file; an .mp3 exists only where a word names one.
                    if (word.Mp3AudioPath != null)
                    {
                        db.Database.FileStorage.Delete(word.Mp3AudioPath.Replace(AppFileConstants.OggDirectory, string.Empty).Replace(AppFileConstants.AudioFileEnder, string.Empty));                    
                        // The MP3 also exists as a file under MyDocumentsPath, at the stored path
                        // minus the directory constant.
                        File.Delete(Path.Combine(AppConstants.MyDocumentsPath, word.Mp3AudioPath.Replace(AppFileConstants.OggDirectory, string.Empty)));
                    }
                }

            }            
            return true;
        }

        /// <summary>
        /// Keeps one marker per language for the IPA page, and one per language and level
        /// otherwise. A match is updated in place; if there is none, the argument is stored as new.
        /// Always returns true.
        /// </summary>
        public bool SaveLastPlayPackage(MyLastPlayPackage lastPlayPackage)
        {
            MyLastPlayPackage resultPackag = null;
            using (var db = new LiteRepository(PackageConnection))
            {
                if (lastPlayPackage != null)
                {
                    if(lastPlayPackage.IsFromIpaPage)
                        resultPackag = db.Query<MyLastPlayPackage>().Where(pack => pack.language == lastPlayPackage.language && pack.IsFromIpaPage == true).FirstOrDefault();
                    else
                        resultPackag = db.Query<MyLastPlayPackage>().Where(pack => pack.Level == lastPlayPackage.Level && pack.language == lastPlayPackage.language && pack.IsFromIpaPage == false).FirstOrDefault();

                    if (resultPackag != null)
                    {
                        // Zero means not given. An existing marker with play 5 and learn 7,
                        // updated by one with 0 and 9, ends as play 5, learn 9.
                        if (lastPlayPackage.LastPlayPackageId != 0)
                        {
                            resultPackag.LastPlayPackageId = lastPlayPackage.LastPlayPackageId;
                        }

                        if (lastPlayPackage.LastLearnPackageId != 0)
                        {
                            resultPackag.LastLearnPackageId = lastPlayPackage.LastLearnPackageId;
                        }
                    }
                    else
                        resultPackag = lastPlayPackage;

                    db.Upsert(resultPackag);
                    ReloadLastPlayPackageData();
                }
            }
            return true;
        }

        /// <summary>
        /// Cached like LoadPackages; null in the field forces a fresh read.
        /// </summary>
        public IEnumerable<MyLastPlayPackage> LoadLastPlayPackage()
        {
            if (_lastPlayPackages == null)
            {
                using (var db = new LiteRepository(PackageConnection))
                {
                    _lastPlayPackages = db.Query<MyLastPlayPackage>().ToList();
                }
            }

            return _lastPlayPackages;
        }

        void ReloadLastPlayPackageData()
        {
            _lastPlayPackages = null;
            LoadLastPlayPackage();
        }


    }
}
