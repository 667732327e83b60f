/*
 * Carries a single word id, read from the JSON key words_id.
 */
using Newtonsoft.Json;

namespace EvroTro.Services.Network.Models
{
    public class WordsId
    {
        [JsonProperty("words_id")]
        public int WordId { get; set; }
    }
}
