using Newtonsoft.Json;

namespace EvroTro.Services.Network.Models
{
    /// <summary>
    /// 微信登陆模型
    /// </summary>
    public class WechatLoginModel : RequestModel
    {
        /// <summary>
        /// 在微信客户端登录后获得的验证码
        /// </summary>
        [JsonProperty("wechat_access_code")]
        public string Wechat_access_code{ get; set; }
    }
}
