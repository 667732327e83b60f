using EvroTro.Services.Network.Models;

namespace EvroTro.Pages.WeChat
{
    /// <summary>
    /// WeChat SDK: sign-in (its code comes back through AppConstants.WeChatAccessCode), link share
    /// and pay (results come back through DependencyResult).
    /// </summary>
    public interface IWeixin
    {
        bool CheckWeChatInstalled();

        void Login();

        void LinkShare(string type, string link, string shareText);

        void WeixinPay(WechatPayInfoModel payInfo, string productId);
    }
}
