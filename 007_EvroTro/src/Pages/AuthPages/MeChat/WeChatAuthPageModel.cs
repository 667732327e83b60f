/*
 * A page model for the WeChat sign-in popup that keeps three injected services: user data, the
 * app's auth service and a WeChat-side service.
 */
using System;
using EvroTro.Pages.WeChat;
using EvroTro.Services.Auth;
using EvroTro.Services.Auth.Models;
using EvroTro.Services.Data;
using EvroTro.Services.Data.Models;
using EvroTro.Services.Network.Models;
using Plugin.Settings;
using Plugin.Settings.Abstractions;
using Xamarin.Forms;

namespace EvroTro.Pages.AuthPages.MeChat
{
    public class WeChatAuthPageModel : AuthPageModelBase
    {
        private readonly IEvroTroAuth _evroTroAuth;
        public readonly IWeixin _weixin;

        private readonly IUserData _userData;

        public event EventHandler Authorized;

        /// <summary>
        /// Static, so one value is shared by every instance and outlives any single page model.
        /// </summary>
        public static bool isExistAccount = false;

        /// <summary>
        /// Stores each service in its field exactly as passed.
        /// </summary>
        public WeChatAuthPageModel(IUserData userData, IEvroTroAuth evroTroAuth, IWeixin weixin)
        {
            _userData = userData;
            _evroTroAuth = evroTroAuth;
            _weixin = weixin;
        }
    }
}
