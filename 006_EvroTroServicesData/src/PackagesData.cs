/*
 * Stores packages, word star counts and uploaded audio and image files in one LiteDB database
 * reached through PackageConnection, opening a short-lived LiteRepository for each call. Package
 * and word star count reads go through an in-memory cache held in a field, and every write path
 * resets and refills that cache so later reads see the change. Files are uploaded under a new GUID
 * as their id, and the caller gets back a path built from a storage prefix, that id and the
 * extension. The load and delete methods get the id back by stripping that prefix and extension
 * from the path.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using EvroTro.Core;
using EvroTro.Services.Data.Models;
using LiteDB;
using Xamarin.Forms;

namespace EvroTro.Services.Data
{
    public class PackagesData : BaseLiteDbData, IPackagesData
    {
        private IEnumerable<Package> _packages;
        /// <summary>
        /// Runs once before the type is first used, so the mapping is global for every LiteDB use
        /// of Package: Creator is stored as a reference to another document, and Id is
        /// auto-assigned on insert.
        /// </summary>
        static PackagesData()
        {
            BsonMapper.Global.Entity<Package>().DbRef(x => x.Creator).Id(x => x.Id, true);
        }

        public IEnumerable<Package> LoadPackages()
        {
            // The first call reads every package and fills the cache. Later calls return that same
            // array until ReloadPackages clears it.
            if (_packages == null)
            {
                using var db = new LiteRepository(PackageConnection);
                // Include resolves the Creator reference so each package carries its creator, not
                // just the stored reference. ToArray runs the query before the repository is
                // disposed.
                _packages = db.Query<Package>().Include(x => x.Creator).ToArray();
            }

            return _packages;
        }

        public Package LoadPackage(int id)
        {
            if (_packages == null)
                LoadPackages();
            // Searches only the cached array, so it does not query the database. Returns null when
            // no package has that id.
            return _packages.SingleOrDefault(x => x.Id == id);
        }

        public Package SavePackage(Package package)
        {
            using var db = new LiteRepository(PackageConnection);
            {
                // A null package is returned as is, and nothing is written.
                if (package == null) return package;
                db.Upsert(package);
                // Refreshes the cache so LoadPackages and LoadPackage see the upserted package.
                ReloadPackages();
            }

            return package;
        }
        public IEnumerable<Package> SavePackages(IEnumerable<Package> packages)
        {
            using var db = new LiteRepository(PackageConnection);
            {
                // Materialising the input means a lazy sequence is enumerated only once, and the
                // caller gets back the same array that was written. A null or empty input writes
                // nothing and skips the reload.
                packages = packages?.ToArray();
                if (packages != null)
                    if (packages.Any())
                    {
                        db.Upsert(packages);
                        ReloadPackages();
                    }
            }

            return packages;
        }

        public bool RemovePackage(int id)
        {
            var removed = false;
            using (var db = new LiteRepository(PackageConnection))
            {
                removed = db.Delete<Package>(id);
            }

            // The cache is reloaded even when Delete found no record, in which case the method
            // returns false.
            ReloadPackages();
            return removed;
        }

        public void ReloadPackages()
        {
            _packages = null;
            LoadPackages();
        }

        /// <summary>
        /// Goal is to remove files and not have storage all over phone.
        /// </summary>
        /// <param name="stream"></param>
        /// <param name="extention"></param>
        public string SaveAudioFile(Stream stream, string extention)
        {
            try
            {
                var id = Guid.NewGuid();
                var n1 = id.ToString();
                var p = AppConstants.FileStoragePath + n1 + "." + extention;

                // The GUID string becomes the file id in LiteDB, and the full path p is stored as
                // the file name and returned. For example, a GUID of "abc" with extension "mp3"
                // gives FileStoragePath + "abc.mp3".
                return UploadFile(stream, n1, p);
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        public async Task<string> SaveAudioFileAsync(Task<Stream> stream, string extention)
        {
            try
            {
                return SaveAudioFile(stream.Result, extention);
            }
            catch (Exception e)
            {
                throw e;
            }
        }
        /// <summary>
        /// Upload Stream to Lite DB FIle Storage
        /// </summary>
        /// <param name="stream"></param>
        /// <param name="name"></param>
        /// <param name="path"></param>
        /// <returns></returns>
        public string UploadFile(Stream stream, string name, string path)
        {
            // A null stream or an empty name or path throws before any database is opened.
            if (stream == null || String.IsNullOrEmpty(name) || String.IsNullOrEmpty(path))
            {
                throw new Exception("Invalid Stream, Name, or Path");
            }

            LiteFileInfo<string> file;

            using (var db = new LiteRepository(PackageConnection))
            {
                file = db.Database.FileStorage.Upload(name, path, stream);
            }

            // An upload that stored no bytes, such as from an empty stream, throws instead of
            // returning a path.
            if (file.Length > 0)
            {
                return path;
            }

            throw new Exception("Failed to UploadFile. Length of file 0");
        }

        public string UploadFile(Task<Stream> stream, string name, string path)
        {
            // Blocks on the task to get the stream and then uploads it like the overload that
            // takes a Stream.
            return UploadFile(stream.Result, name, path);
        }

        /// <summary>
        /// Pulls from File Storage and returns File Stream
        /// </summary>
        /// <param name="soundPath"></param>
        /// <param name="extention"></param>
        /// <returns></returns>
        public Stream LoadFile(string soundPath, string extention)
        {
            string filePath;
            MemoryStream memory = new MemoryStream();

            using (var db = new LiteRepository(PackageConnection))
            {
                // Reverses SaveAudioFile's naming by removing every occurrence of the storage
                // prefix and of "." + extention, so FileStoragePath + "abc.mp3" with "mp3" gives
                // the id "abc".
                filePath = soundPath.Replace(AppConstants.FileStoragePath, String.Empty).Replace("." + extention, String.Empty);
                db.Database.FileStorage.Download(filePath, memory);
                // Rewinds to the start so the caller can read the downloaded bytes. The
                // MemoryStream is still usable after the repository is disposed.
                memory.Seek(0, SeekOrigin.Begin);
                return memory;
            }
        }
        public void DownloadMp3Files(string soundPath, byte[] package, string extention)
        {
            // The file name is the sound path without the storage prefix, placed under
            // MyDocumentsPath. FileMode.Create overwrites any existing file with that name.
            using (var fs = new FileStream(Path.Combine(AppConstants.MyDocumentsPath, soundPath.Replace(AppConstants.FileStoragePath, String.Empty)), FileMode.Create))
            {
                fs.Write(package, 0, package.Length);

            }
        }
        public void ClearPackages()
        {
            Package packageToRemove = null;
            // The loop walks the array LoadPackages returned. Each RemovePackage call opens its
            // own connection and replaces the cache, but the array being iterated stays the same.
            foreach (var item in LoadPackages())
            {
                packageToRemove = item;
                RemovePackage(packageToRemove.Id);
            }
        }

        public string SaveImageFile(Stream stream, string extention)
        {
            try
            {
                var id = Guid.NewGuid();
                var n1 = id.ToString();
                // Same naming as SaveAudioFile, but under the image storage prefix.
                var p = AppConstants.FileStoragePathImage + n1 + "." + extention;

                return UploadFile(stream, n1, p);
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// PSP-51 : Given a Stream save the image to LiteDB
        /// </summary>
        /// <param name="stream"></param>
        /// <param name="extention"></param>
        public async Task<string> SaveImageFileAsync(Task<Stream> stream, string extention)
        {
            try
            {
                return SaveImageFile(stream.Result, extention);
            }
            catch (Exception e)
            {
                throw e;
            }
        }
        /// <summary>
        /// Pulls from File Storage and returns File Stream
        /// </summary>
        /// <param name="imgPath"></param>
        /// <param name="extention"></param>
        /// <returns></returns>
        public Stream LoadImageFile(string imgPath, string extention)
        {
            string filePath;
            MemoryStream memory = new MemoryStream();

            using (var db = new LiteRepository(PackageConnection))
            {
                // Mirrors LoadFile, using the image prefix to turn the path back into the file id.
                filePath = imgPath.Replace(AppConstants.FileStoragePathImage, String.Empty).Replace("." + extention, String.Empty);
                db.Database.FileStorage.Download(filePath, memory);
                memory.Seek(0, SeekOrigin.Begin);
                return memory;
            }
        }

        /// <summary>
        /// PSP-51 New method
        /// Pull from LiteDb and Remove File Storage Reference
        /// </summary>
        /// <param name="uploadImgPath"></param>
        public bool RemoveUploadImageFile(string uploadImgPath)
        {
            using (var db = new LiteRepository(PackageConnection))
            {
                // Both prefixes are removed, so audio paths and image paths both resolve to their
                // ids. The extension is kept here, unlike in the load methods. The method returns
                // true whatever the delete did, including when the path is null.
                if(uploadImgPath != null)
                    db.Database.FileStorage.Delete(uploadImgPath.Replace(AppConstants.FileStoragePathImage, String.Empty).Replace(AppConstants.FileStoragePath, String.Empty));
            }
            ReloadPackages();
            return true;
        }

        #region WordStarCount

        /// <summary>
        /// This cache follows the same rules as _packages: it stays null until the first load and
        /// is cleared and refilled after every write.
        /// </summary>
        private IEnumerable<WordStarCount> _wordStarCount;

        public WordStarCount SaveWordStarCount(WordStarCount wordStarCount)
        {
            using var db = new LiteRepository(PackageConnection);
            {
                // A null count is returned without any write or reload.
                if (wordStarCount != null)
                {
                    db.Upsert(wordStarCount);
                    ReloadWordStarCount();
                }
            }

            return wordStarCount;
        }

        public bool ClearWordStarCount(IEnumerable<int> packageId)
        {
            var removed = false;
            // Selects the counts whose PackageId appears in packageId, read from the cache.
            var list = LoadWordStarCount().Where(x => packageId.Contains(x.PackageId));
            
            //BSP-13 - clean up word star data 
            if (list.ToList().Count > 0)
            {
                // Each removal reloads the cache, but list still filters the earlier collection.
                // The result is whatever the last deletion returned.
                foreach (var item in list)
                {
                    //Delete the word star data of any package in packageId
                    removed = RemoveWordStarCount(item.Id);
                }
            }
            else
            {
                //Return true if no packages are found
                removed = true;
            }

            ReloadWordStarCount();
            // Notifies subscribers of this message, with "App" as the sender, after the counts are
            // cleared, even when nothing matched.
            MessagingCenter.Send("App", "ResetPlayerToSettingPestify");//BSP-13 || BSP-28
            return removed;
        }

        public bool RemoveWordStarCount(ObjectId id)
        {
            bool removed = false;
            using (var db = new LiteRepository(PackageConnection))
            {
                removed = db.Delete<WordStarCount>(id);
            }

            ReloadWordStarCount();
            return removed;
        }

        public IEnumerable<WordStarCount> LoadWordStarCount()
        {
            if (_wordStarCount == null)
            {
                using var db = new LiteRepository(PackageConnection);
                // ToList reads every count while the repository is still open.
                _wordStarCount = db.Query<WordStarCount>().ToList();
            }

            return _wordStarCount;
        }

        public void ReloadWordStarCount()
        {
            _wordStarCount = null;
            LoadWordStarCount();
        }

        #endregion
    }
}
