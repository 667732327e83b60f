/*
 * Stores the user's profile, account and per-language achievement records in a LiteDB database
 * reached through ProfileConnection, opening a new database for each call. Profile and account
 * collections hold at most one document, because each save deletes every existing document before
 * writing, and passing null just clears them. Achievements are keyed by LanguageId; loading a
 * language with no record builds a default one, and its save reloads it into the cached field.
 * Each save method sends LocalDataUpdateMessage through MessagingCenter after its write.
 * Achievement payloads are kept as JSON strings made from the language-specific objects via the
 * global BsonMapper.
 */
using LiteDB;
using EvroTro.Services.Data.Models;
using Xamarin.Forms;

namespace EvroTro.Services.Data
{
    public class UserData : BaseLiteDbData, IUserData
    {
        /// <summary>
        /// Holds whichever achievement was loaded last, for any language; LoadUserAchievement
        /// overwrites it on every call.
        /// </summary>
        private UserAchievementV2 _userAchievement;
        /// <summary>
        /// Cached profile; only cleared by ReloadUserProfile, so a stale value stays until a save
        /// or reload.
        /// </summary>
        private UserProfileV2 _profile;

        public UserProfileV2 LoadProfile()
        {
            // An empty collection leaves the cache null, so every later call queries the database
            // again until a profile exists.
            if (_profile == null)
            {
                using (LiteDatabase db = new LiteDatabase(ProfileConnection))
                {

                    ILiteCollection<UserProfileV2> users = db.GetCollection<UserProfileV2>();
                    // The always-true predicate returns the first stored profile, or null when
                    // there is none.
                    _profile = users.FindOne(x => true);
                }
            }
            return _profile;

        }
        public UserProfileV2 SaveProfile(UserProfileV2 profile)
        {
            using (LiteDatabase db = new LiteDatabase(ProfileConnection))
            {
                ILiteCollection<UserProfileV2> profileCollection = db.GetCollection<UserProfileV2>();

                // Clearing first keeps the collection at one profile even if the new one has a
                // different id.
                profileCollection.DeleteMany(x => true);
                if (profile != null)
                {
                    profileCollection.Upsert(profile);
                }
                // Refreshes the cached profile so later LoadProfile calls return what was just
                // stored, or null once the profile is cleared.
                ReloadUserProfile();
            }
            // Sent even when profile is null, because clearing is also a change.
            MessagingCenter.Send<IUserData>(this, Constants.LocalDataUpdateMessage);
            return profile;

        }
        public UserAccount LoadAccountInfo()
        {
            UserAccount user;
            using (LiteDatabase db = new LiteDatabase(ProfileConnection))
            {
                ILiteCollection<UserAccount> users = db.GetCollection<UserAccount>();
                // Not cached, so every call reads the database.
                user = users.FindOne(x => true);
            }
            return user;

        }
        public UserAccount SaveAccountInfo(UserAccount pAccountInfo)
        {
            using (LiteDatabase db = new LiteDatabase(ProfileConnection))
            {
                ILiteCollection<UserAccount> users = db.GetCollection<UserAccount>();
                // Same single-document rule as SaveProfile: a null account leaves the collection
                // empty.
                users.DeleteAll();
                if (pAccountInfo != null)
                {
                    users.Upsert(pAccountInfo);
                }
            };
            MessagingCenter.Send<IUserData>(this, Constants.LocalDataUpdateMessage);
            return pAccountInfo;
        }
        public bool RemoveAccountInfo()
        {
            bool result;
            // Returns false without opening a repository when no account is stored.
            UserAccount user = LoadAccountInfo();
            if (user == null)
            {
                return false;
            }
            using (LiteRepository user_db = new LiteRepository(ProfileConnection))
            {
                // Deletes by the loaded record's Id; the result is whether LiteDB found and
                // removed it.
                result = user_db.Delete<UserAccount>(user.Id);
            }
            return result;
        }
        public UserAchievementV2 LoadUserAchievement(EnumLanguage languageId)
        {
            using (LiteDatabase db = new LiteDatabase(ProfileConnection))
            {
                ILiteCollection<UserAchievementV2> achievementCollection = db.GetCollection<UserAchievementV2>();


                // Always queries the database; the cache is written here, not read.
                _userAchievement = achievementCollection.FindOne(x => (int)x.LanguageId == (int)languageId);


                // Default record for a missing language; a language other than English or Chinese
                // gets a record with its data left unset.
                if (_userAchievement == null)
                {
                    UserAchievementV2 userAchievement = new UserAchievementV2();
                    // The record keeps the requested language, so the reload after saving finds it.
                    userAchievement.LanguageId = languageId;
                    if (languageId == EnumLanguage.english)
                    {
                        UserAchievementEnglishLanguage pUserAchievement = new UserAchievementEnglishLanguage();
                        userAchievement.LanguageId = EnumLanguage.english;
                        userAchievement.UserAchievementData = UserAchievementToJson(pUserAchievement, null, languageId);
                    }
                    else if (languageId == EnumLanguage.chinese)
                    {
                        UserAchievementChineseLanguage pUserAchievement = new UserAchievementChineseLanguage();
                        userAchievement.LanguageId = EnumLanguage.chinese;
                        userAchievement.UserAchievementData = UserAchievementToJson(null, pUserAchievement, languageId);
                    }

                    // The save inserts the record and calls ReloadUserAchievement, which re-enters
                    // this method, now finds the record and sets _userAchievement, so the return
                    // below yields the stored default.
                    SaveUserAchievement(userAchievement, languageId);

                }

            }
            return _userAchievement;

        }
        public UserAchievementV2 SaveUserAchievement(UserAchievementV2 pAchievement, EnumLanguage languageId)
        {
            using (LiteDatabase db = new LiteDatabase(ProfileConnection))
            {
                ILiteCollection<UserAchievementV2> achievementCollection = db.GetCollection<UserAchievementV2>();
                // A null achievement writes nothing and skips the reload, yet the update message
                // is still sent and null is returned.
                if (pAchievement != null)
                {
                    if (achievementCollection.FindOne(x => (int)x.LanguageId == (int)languageId) == null)
                    {
                        achievementCollection.Insert(pAchievement);
                    }
                    else
                    {
                        // Removes every record of this language before writing, so each language
                        // keeps one record.
                        achievementCollection.DeleteMany(x => (int)x.LanguageId == (int)languageId);
                        achievementCollection.Upsert(pAchievement);
                    }
                    ReloadUserAchievement(languageId);
                }

            }
            MessagingCenter.Send<IUserData>(this, Constants.LocalDataUpdateMessage);
            return pAchievement;

        }

        public void ReloadUserAchievement(EnumLanguage languageId)
        {
            // Nulling first means a failed lookup leaves null instead of the previous value.
            _userAchievement = null;
            LoadUserAchievement(languageId);
        }

        public void ReloadUserProfile()
        {
            _profile = null;
            LoadProfile();
        }

        /// <summary>
        /// Will return the json string for the serialized user achievement language data
        /// </summary>
        /// <param name="languageId">Language of the achievement data</param>
        public string UserAchievementToJson(UserAchievementEnglishLanguage englishLanguage, UserAchievementChineseLanguage chineseLanguage, EnumLanguage languageId)
        {
            // Only the argument matching languageId is serialized, so the other may be null; any
            // other language returns this empty string.
            string userAchievementStr = string.Empty;
            if (languageId == EnumLanguage.english)
            {
                // The mapper turns the object into a BsonDocument, which LiteDB's JsonSerializer
                // writes as JSON text.
                userAchievementStr = JsonSerializer.Serialize(BsonMapper.Global.ToDocument(englishLanguage));
            }
            else if (languageId == EnumLanguage.chinese)
            {
                userAchievementStr = JsonSerializer.Serialize(BsonMapper.Global.ToDocument(chineseLanguage));
            }
            return userAchievementStr;
        }

        /// <summary>
        /// This method deserializes the data of user achievement English language
        /// </summary>
        /// <param name="data">Json string containing UserAchievementEnglishLanguage object</param>
        public UserAchievementEnglishLanguage UserAchievementEnglishDeserialize(string data)
        {
            // Parses the JSON into a BsonValue; AsDocument expects a JSON object, as produced by
            // UserAchievementToJson.
            BsonDocument jsonData = JsonSerializer.Deserialize(data).AsDocument;
            return BsonMapper.Global.ToObject<UserAchievementEnglishLanguage>(jsonData);
        }

        /// <summary>
        /// This method deserializes the data of user achievement Chinese language
        /// </summary>
        /// <param name="data">Json string containing UserAchievementChineseLanguage object</param>
        public UserAchievementChineseLanguage UserAchievementChineseDeserialize(string data)
        {
            BsonDocument jsonData = JsonSerializer.Deserialize(data).AsDocument;
            return BsonMapper.Global.ToObject<UserAchievementChineseLanguage>(jsonData);
        }

    }



}
