using System.Collections.Generic;

namespace EvroTro.Core
{
    //<summary>
    //Messages
    //List of message related strings used to communicate to various portions of the app.
    //</summary>
    public static class Messages
    {
        /// <summary>
        /// Unlike the others, this value is a fixed literal, so renaming the constant leaves the
        /// message key unchanged.
        /// </summary>
        public const string UserProfileUpdatedMessage = "IUserData.UserProfileUpdatedMessage";
        /// <summary>
        /// The nameof value equals the constant's name, so renaming it changes the key that senders
        /// and listeners match on.
        /// </summary>
        public const string PackageDownloadMessage = nameof(PackageDownloadMessage);
        public const string MessageCenterPackageData = nameof(MessageCenterPackageData);
        public const string MessageReloadUserProfile = nameof(MessageReloadUserProfile);
        public const string MessageReloadSelectedLanguagePackageList = nameof(MessageReloadSelectedLanguagePackageList);
    }
}
