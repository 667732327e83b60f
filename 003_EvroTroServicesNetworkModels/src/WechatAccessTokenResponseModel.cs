using Newtonsoft.Json;

namespace EvroTro.Services.Network.Models
{
    /// <summary>
    /// WeChat access token response
    /// </summary>
    public class WechatAccessTokenResponseModel
    {
        /// <summary>
        /// Key names come from the JsonProperty attributes, so C# properties can be renamed freely
        /// but the attribute strings must match the sender exactly.
        /// </summary>
        [JsonProperty("access_token")]
        public string Access_token { get; set; }

        /// <summary>
        /// Declared as long rather than int, so a large value in the JSON still deserializes.
        /// </summary>
        [JsonProperty("expires_in")]
        public long Expires_in { get; set; }

        [JsonProperty("refresh_token")]
        public string Refresh_token { get; set; }

        /// <summary>
        /// UUID for user in current configured application
        /// </summary>
        [JsonProperty("openid")]
        public string Openid { get; set; }

        [JsonProperty("scope")]
        public string Scope { get; set; }

        /// <summary>
        /// Global UUID for user in wechat, only not null when scope contains snsapi_userinfo
        /// </summary>
        [JsonProperty("unionid")]
        public string Unionid { get; set; }
    }
}
