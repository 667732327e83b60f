/*
 * Describes one block of a word's audio pattern, with float timing and amplitude values.
 */
using Newtonsoft.Json;

namespace EvroTro.Services.Network.Models
{
    public class WordsPattern
    {
        [JsonProperty("words_pattern_id")]
        public int WordsPatternId { get; set; }

        /// <summary>
        /// Matches WordsAudio.WordsAudioId, which links this block to its audio record.
        /// </summary>
        [JsonProperty("words_audio_id")]
        public int WordsAudioId { get; set; }

        [JsonProperty("words_block_timing")]
        public float WordsBlockTiming { get; set; }

        [JsonProperty("words_block_amplitude")]
        public float WordsBlockAmplitude { get; set; }
    }
}
