/*
 * Request body carrying a language id, a package level and a navigation flag, serialized under the
 * snake_case keys given by JsonProperty.
 */
using Newtonsoft.Json;

namespace EvroTro.Services.Network.Models
{
    public class LanguageIdAndLevelModel : RequestModel
    {
        [JsonProperty(PropertyName = "language_id")]
        public int LanguageId { get; set; }

        [JsonProperty(PropertyName = "package_level")]
        public int PackageLevel { get; set; }
        
        [JsonProperty(PropertyName = "is_navigate_from_ipa")]
        public bool IsNavigateFromIpa { get; set; }
    }
}
