/*
 * Request body carrying a type id, info text and an app version, serialized under snake_case keys
 * even though the C# properties are camelCase.
 */
using Newtonsoft.Json;

namespace EvroTro.Services.Network.Models
{
    public class NotifyServerModel : RequestModel
    {
        public NotifyServerModel()
        {

        }

        [JsonProperty(PropertyName = "notify_server_type_id")]
        public int notifyServerTypeId { get; set; }

        /// <summary>
        /// Defaults to an empty string, while the app version below stays null until it is set.
        /// </summary>
        [JsonProperty(PropertyName = "notify_server_info")]
        public string notifyServerInfo { get; set; } = string.Empty;

        [JsonProperty(PropertyName = "notify_server_app_version")]
        public string notifyServerAppVersion { get; set; }
    }
}
