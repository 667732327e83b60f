using EvroTro.Services.Data.Models;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

namespace EvroTro.Services.Data
{
    /// <summary>
    /// Storage for lesson packages, their audio and image files, and per-word star counts. File
    /// methods take a relative path or name plus an extension. Save methods return a string that
    /// refers to the stored file. The async save variants accept the stream as a pending Task and
    /// return their result as a Task. ClearWordStarCount takes a set of package ids that are
    /// excluded, according to its summary. ReloadPackages refreshes packages from the database
    /// rather than returning them.
    /// </summary>
    public interface IPackagesData
    {
        /// <summary>
        /// Gets packages from db.
        /// </summary>
        /// <returns>Packages from db. Returns null if nothing in db</returns>
        IEnumerable<Package> LoadPackages();

        /// <summary>
        /// Get single package by id.
        /// </summary>
        /// <param name="id">Id of package.</param>
        /// <returns>Package by id.</returns>
        Package LoadPackage(int id);

        /// <summary>
        /// Saves or updates the package in db
        /// </summary>
        /// <param name="package">package</param>
        Package SavePackage(Package package);

        /// <summary>
        /// Saves or updates packages in db
        /// </summary>
        /// <param name="packages">packages</param>
        IEnumerable<Package> SavePackages(IEnumerable<Package> packages);

        /// <summary>
        /// Delete from db.
        /// </summary>
        bool RemovePackage(int id);
        /// <summary>
        /// Delete from db.
        /// </summary>
        void ClearPackages();


        /// <summary>
        /// Saves audio file to the app local storage.
        /// </summary>
        /// <param name="stream">File stream.</param>
        /// <param name="extention">File network cache path</param>
        string SaveAudioFile(Stream stream, string extention);

        /// <summary>
        /// Saves audio file to the app local storage.
        /// </summary>
        /// <param name="stream">File stream.</param>/// <param name="extention">File network cache path</param>
        Task<string> SaveAudioFileAsync(Task<Stream> stream, string extention);

        /// <summary>
        /// Loads file from the app local storage.
        /// </summary>
        /// <param name="soundPath">File name will appened to local base file path for downloaded content.</param>
        Stream LoadFile(string soundPath, string extention);


        /// <summary>
        /// Loads file from the app downloaded storage.
        /// </summary>
        void DownloadMp3Files(string soundPath, byte[] package, string extention);


        /// <summary>
        /// Saves image file to the app local storage.
        /// </summary>
        /// <param name="stream">File stream.</param>
        /// <param name="extention">File network cache path</param>
        string SaveImageFile(Stream stream, string extention);

        /// <summary>
        /// Saves image file to the app local storage.
        /// </summary>
        /// <param name="stream">File stream.</param>/// <param name="extention">File network cache path</param>
        Task<string> SaveImageFileAsync(Task<Stream> stream, string extention);

        /// <summary>
        /// Loads image file from the app local storage.
        /// </summary>
        /// <param name="imgPath">image path.</param>
        Stream LoadImageFile(string imgPath, string extention);

        /// <summary>
        /// Delete upload image file from the app local storage.
        /// </summary>
        /// <param name="uploadImgPath">image path.</param>
        bool RemoveUploadImageFile(string uploadImgPath);

        /// <summary>
        /// Adds or updates word star data to the db.
        /// </summary>
        /// <param name="wordStarCount">WordStarCount</param>
        WordStarCount SaveWordStarCount(WordStarCount wordStarCount);


        /// <summary>
        /// Load all word stars count int the db.
        /// </summary>
        IEnumerable<WordStarCount> LoadWordStarCount();

        /// <summary>
        /// Save Picture File into local file system
        /// </summary>
        /// <param name="stream">Image file in stream</param>
        /// <param name="name">upload/uuid_xxx.delimiter</param>
        /// <param name="path">upload/letter/uuid_xxx.delimiter</param>
        string UploadFile(Stream stream, string name, string path);

        /// <summary>
        /// Overload that accepts the stream as a pending Task. Unlike SaveAudioFileAsync and
        /// SaveImageFileAsync, it returns a plain string, not a Task.
        /// </summary>
        string UploadFile(Task<Stream> stream, string name, string path);

        /// <summary>
        ///  Exclude certain package id
        /// </summary>
        bool ClearWordStarCount(IEnumerable<int> packageId);

        /// <summary>
        /// Reload all packages.
        /// </summary>
        void ReloadPackages();
    }
}
