/*
 * Maps a WeChat user profile JSON object onto properties through Newtonsoft JsonProperty names. It
 * can also carry the access token response for the same user under the "AccessTokenModel" key.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace EvroTro.Services.Network.Models
{
    /// <summary>
    /// WeChat user info
    /// </summary>
    public class WechatUserInfoModel
    {
        [JsonProperty("openid")]
        public string Openid { get; set; }

        [JsonProperty("nickname")]
        public string Nickname { get; set; }

        [JsonProperty("sex")]
        public string Sex { get; set; }

        [JsonProperty("province")]
        public string Province { get; set; }

        [JsonProperty("city")]
        public string City { get; set; }

        [JsonProperty("country")]
        public string Country { get; set; }

        [JsonProperty("headimgurl")]
        public string Headimgurl { get; set; }

        [JsonProperty("unionid")]
        public string Unionid { get; set; }

        /// <summary>
        /// Privilege stays an untyped JArray, so callers read its entries as raw JSON tokens.
        /// </summary>
        [JsonProperty("privilege")]
        public JArray Privilege { get; set; }

        /// <summary>
        /// Unlike the other keys, this one is the C# property name rather than a snake_case WeChat
        /// field.
        /// </summary>
        [JsonProperty("AccessTokenModel")]
        public WechatAccessTokenResponseModel AccessTokenModel { get; set; }
    }
}
