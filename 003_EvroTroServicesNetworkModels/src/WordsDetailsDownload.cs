/*
 * Wraps a package id together with the details of each word deserialized for that package.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace EvroTro.Services.Network.Models
{
    public class WordsDetailsDownload
    {
        [JsonProperty("packages_id")]
        public int PackagesId { get; set; }

        [JsonProperty("words_detail")]
        public IEnumerable<WordsDetails> WordsDetails { get; set; }
    }
}
