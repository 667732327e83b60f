/*
 * Maps one word entry from JSON: its id, owning package id, title, phonetic text and dialog
 * sequence, each bound by JsonProperty to a snake_case key.
 */
using Newtonsoft.Json;

namespace EvroTro.Services.Network.Models
{
    public class PackageWord
    {
        [JsonProperty("words_id")]
        public int Id { get; set; }

        [JsonProperty("packages_id")]
        public int PackageId { get; set; }

        [JsonProperty("words_title")]
        public string Title { get; set; }

        [JsonProperty("phonetic")]
        public string Phonetic { get; set; }

        [JsonProperty("dialog_sequence")]
        public int DialogSequence { get; set; }
    }
}
