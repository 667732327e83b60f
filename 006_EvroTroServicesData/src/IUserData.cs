using EvroTro.Services.Data.Models;

namespace EvroTro.Services.Data
{
    /// <summary>
    /// In UserData, every Save method sends Constants.LocalDataUpdateMessage through
    /// MessagingCenter with IUserData as the sender type. Subscribe on that type to hear about
    /// local changes.
    /// </summary>
    public interface IUserData
    {
        /// <summary>
        /// Gets user profile from db.
        /// </summary>
        /// <returns>User profile.</returns>
        UserProfileV2 LoadProfile();

        /// <summary>
        /// Saves or updates the user profile in db.
        /// </summary>
        /// <param name="profile">User profile</param>
        UserProfileV2 SaveProfile(UserProfileV2 profile);

        /// <summary>
        /// Returns the single stored account, or null when there is none.
        /// </summary>
        UserAccount LoadAccountInfo();
        /// <summary>
        /// Replaces any stored account. Null clears it. Returns the argument.
        /// </summary>
        UserAccount SaveAccountInfo(UserAccount account);
        /// <summary>
        /// Returns false when there is no account to remove.
        /// </summary>
        bool RemoveAccountInfo();

        /// <summary>
        /// Loads user achievement from the db.
        /// </summary>
        /// <returns>User Achievement.</returns>
        UserAchievementV2 LoadUserAchievement(EnumLanguage languageId);

        /// <summary>
        /// Saves or update user achievement to the db. If exists - overwriting.
        /// </summary>
        UserAchievementV2 SaveUserAchievement(UserAchievementV2 achievement, EnumLanguage languageId);

        /// <summary>
        /// Reloads user achievement from db into Cached variable.
        /// </summary>
        void ReloadUserAchievement(EnumLanguage languageId);

        /// <summary>
        /// Return the json string for Serialized User Achievement Language Data
        /// </summary>
        string UserAchievementToJson(UserAchievementEnglishLanguage englishLanguage, UserAchievementChineseLanguage chineseLanguage, EnumLanguage languageId);

        /// <summary>
        /// This method deserializes the data passed as user achievement English language
        /// </summary>
        /// <param name="data">Json string containing UserAchievementEnglishLanguage object</param>
        UserAchievementEnglishLanguage UserAchievementEnglishDeserialize(string data);

        /// <summary>
        /// This method deserializes the data passed as user achievement Chinese language
        /// </summary>
        /// <param name="data">Json string containing UserAchievementChineseLanguage object</param>
        UserAchievementChineseLanguage UserAchievementChineseDeserialize(string data);

        /// <summary>
        /// Reloads user profile from db into Cached variable.
        /// </summary>
        void ReloadUserProfile();
    }
}
