/*
 * Describes one content package: its creator, type, level, language, flags and ordering value,
 * plus the array of words it contains, a download flag and counts of downloads and stars.
 */
using EvroTro.Services.Data.Models;
using Newtonsoft.Json;
using System;

namespace EvroTro.Services.Data.Models
{
    public class Package
    {
        public int Id { get; set; }
        public PackagesCreator Creator { get; set; }
        public int PlayScreenTypeId { get; set; }
        public string Title { get; set; }
        public string TanslationTitle { get; set; }
        public string Description { get; set; }
        public int Level { get; set; }
        public bool IsVip { get; set; }
        public PackageType PackageType { get; set; }
        public bool IsActive { get; set; }
        public bool IsIPA { get; set; }
        public int DownloadsCount { get; set; }
        public int LanguageId { get; set; }
        /// <summary>
        /// A float lets an ordering value sit between two whole values, such as 1.5 between 1 and
        /// 2.
        /// </summary>
        public float PackagesSequence { get; set; }
        public DateTime CreatedAt { get; set; }
        /// <summary>
        /// Words has no initialiser, so it stays null until assigned.
        /// </summary>
        public PackageWord[] Words { get; set; }
        public bool Downloaded { get; set; }
        public int TotalStarCount { get; set; }
        public bool IsPackageLearnCompletePopUpShow { get; set; }
    }
}
