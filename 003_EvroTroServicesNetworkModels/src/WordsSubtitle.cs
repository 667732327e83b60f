/*
 * Gives one subtitle entry of a word: its place in the sequence and float start and end times.
 */
using Newtonsoft.Json;

namespace EvroTro.Services.Network.Models
{
    public class WordsSubtitle
    {
        /// <summary>
        /// The JSON sequence number is exposed under the name WordIndex.
        /// </summary>
        [JsonProperty("words_subtitle_sequence")]
        public int WordIndex { get; set; }

        [JsonProperty("words_subtitle_timing_start")]
        public float TimeStart { get; set; }

        [JsonProperty("words_subtitle_timing_end")]
        public float TimeEnd { get; set; }
    }
}
