/*
 * Carries the WeChat payment parameters, each held as a plain string, including the timestamp.
 */
namespace EvroTro.Services.Network.Models
{
    public class WechatPayInfoModel
    {
        public string sign { get; set; }
        public string partner_id { get; set; }
        public string prepay_id { get; set; }
        public string nonce_str { get; set; }
        public string timestamp { get; set; }
    }
}
