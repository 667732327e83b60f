/*
 * Groups the downloaded data for one word: a single audio record, its pattern and subtitle
 * sequences, and an image string.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace EvroTro.Services.Network.Models
{
    public class WordsDetails
    {
        [JsonProperty("words_id")]
        public int WordsId { get; set; }

        [JsonProperty("words_audio")]
        public WordsAudio WordsAudio { get; set; }

        /// <summary>
        /// Newtonsoft leaves these sequences null when their keys are absent from the JSON.
        /// </summary>
        [JsonProperty("words_pattern")]
        public IEnumerable<WordsPattern> WordsPattern { get; set; }

        [JsonProperty("words_subtitle")]
        public IEnumerable<WordsSubtitle> WordsSubtitle { get; set; }

        [JsonProperty("words_image")]
        public string WordsImage { get; set; }
    }
}
