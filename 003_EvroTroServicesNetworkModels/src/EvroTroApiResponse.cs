/*
 * Wraps a server reply as a status string and an error message, and a generic subclass adds a
 * typed data payload.
 */
using Newtonsoft.Json;

namespace EvroTro.Services.Network.Models
{
    public class EvroTroApiResponse
    {
        /// <summary>
        /// Computed and excluded from JSON, it is true only when the status is exactly "success"
        /// and the error is null, empty or whitespace; status "success" with error "x" gives false.
        /// </summary>
        [JsonIgnore]
        public bool Success
        {
            get
            {
                if (StatusString == "success")
                    return string.IsNullOrWhiteSpace(ErrorMessage);

                return false;
            }
        }

        [JsonProperty("status")]
        public string StatusString { get; set; }

        [JsonProperty("error")]
        public string ErrorMessage { get; set; }
    }
    public class EvroTroApiResponse<TData> : EvroTroApiResponse
    {
        [JsonProperty("data")]
        public TData Data { get; set; }
    }
}
