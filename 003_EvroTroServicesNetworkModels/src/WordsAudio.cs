/*
 * Binds one audio record of a word, which links its own id and the owning word id to an audio file
 * string.
 */
using Newtonsoft.Json;

namespace EvroTro.Services.Network.Models
{
    public class WordsAudio
    {
        [JsonProperty("words_audio_id")]
        public int WordsAudioId { get; set; }

        [JsonProperty("words_id")]
        public int WordsId { get; set; }

        [JsonProperty("audio_file")]
        public string AudioFile { get; set; }
    }
}
