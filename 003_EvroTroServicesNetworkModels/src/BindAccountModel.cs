/*
 * Request body for binding an external account that extends RequestModel. Newtonsoft.Json
 * serializes each property under the snake_case key named in its JsonProperty attribute.
 */
using Newtonsoft.Json;

namespace EvroTro.Services.Network.Models
{
    public class BindAccountModel: RequestModel
    {
        public BindAccountModel()
        {

        }

        [JsonProperty("bind_account_type_id")]
        public int bind_account_type_id { get; set; }

        [JsonProperty("bind_account_user_id")]
        public string bind_account_user_id { get; set; } = string.Empty;

        [JsonProperty("bind_account_username")]
        public string bind_account_username { get; set; } = string.Empty;

        [JsonProperty("bind_account_access_token")]
        public string bind_account_access_token { get; set; } = string.Empty;

        /// <summary>
        /// Unlike the three string fields above, this one has no default, so it stays null unless
        /// it is set.
        /// </summary>
        [JsonProperty("bind_account_info")]
        public string bind_account_info { get; set; }
    }
}
