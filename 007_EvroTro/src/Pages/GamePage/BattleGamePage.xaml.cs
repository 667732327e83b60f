/*
 * Defines a plain data holder that pairs a piece of text with a URL string, with no behaviour of
 * its own.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FreshMvvm;
using EvroTro.Core;
using EvroTro.Services.Network;
using Rg.Plugins.Popup.Extensions;
using EvroTro.Services.Auth;
using Rg.Plugins.Popup.Events;
using Acr.UserDialogs;
using Plugin.DeviceInfo;
using Plugin.DeviceInfo.Abstractions;
using Plugin.Share;
using Plugin.Share.Abstractions;
using Plugin.Media;
using Plugin.Media.Abstractions;
using EvroTro.Services.Data;
using EvroTro.Services.Data;
using EvroTro.Services.Data;

namespace EvroTro.Pages.GamePage
{
    /// <summary>
    /// No constructor or checks are defined, so either property may be null or empty.
    /// </summary>
    public class ShareContent
    {
        public string ShareText { get; set; }
        /// <summary>
        /// A plain string with no URI validation, so any text can be stored here.
        /// </summary>
        public string ShareUrl { get; set; }
    }
}
