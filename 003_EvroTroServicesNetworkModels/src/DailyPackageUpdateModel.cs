/*
 * Carries package changes since a last fetch time and a version number: lists of new and updated
 * StorePackage entries, plus two override flags.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace EvroTro.Services.Network.Models
{
    public class DailyPackageUpdateModel
    {
        public DateTime LastGetDateTime { get; set; }
        public int CurrentVerionNo { get; set; }

        /// <summary>
        /// DefaultValueHandling.Ignore leaves these members out of the serialized JSON when they
        /// hold their default, which is null for the lists and false for the flags.
        /// </summary>
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Ignore)]
        public IEnumerable<StorePackage> NewPackages { get; set; }
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Ignore)]
        public IEnumerable<StorePackage> UpdatedPackages { get; set; }
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Ignore)]
        public bool OverridePackages { get; set; }
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Ignore)]
        public bool OverrideCreators { get; set; }
    }
}
