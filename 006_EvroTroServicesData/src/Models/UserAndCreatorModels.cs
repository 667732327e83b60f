/*
 * Plain data holders for records kept with LiteDB: a creator copied from the server's network
 * model, the account with its login ids and tokens, per-language achievement progress, and two
 * shapes of user profile. Classes with an ObjectId Id draw a fresh id when constructed, and a
 * stored value replaces it through the setter. All state sits in auto-properties or backing fields
 * with no validation, so any value set, null included, is kept as given.
 */
using LiteDB;
using System;
using System.Collections.Generic;

namespace EvroTro.Services.Data.Models
{
    /// <summary>
    /// Local copy of a content creator; its Id is the server's creator id rather than a generated
    /// ObjectId, so a stored creator is keyed the same way the server keys it.
    /// </summary>
    public class PackagesCreator
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string NameTranslation { get; set; }
        public string AvatarUrl { get; set; }
        public string Bio { get; set; }
        public string BioTranslation { get; set; }
        public string ImgBackground { get; set; }
        public string AvatarHighlight { get; set; }
        public int FollowersCount { get; set; }
        public int CreatorSequence { get; set; }
        public string SupportedLanguage { get; set; }
        public string SupportedLanguageTranslation { get; set; }
        /// <summary>
        /// The copying constructor does not fill this, so it stays null until a caller assigns the
        /// creator's packages separately.
        /// </summary>
        public List<Package> Packages { get; set; }

        /// <summary>
        /// Lets an empty creator be made and then filled property by property.
        /// </summary>
        public PackagesCreator()
        {
        }

        /// <summary>
        /// A creator as the server sends it, to be stored.
        /// </summary>
        public PackagesCreator(EvroTro.Services.Network.Models.PackagesCreator creator)
        {
            // Each scalar field is copied one to one; only the language pair changes name, from
            // the server's SupportLanguage fields to SupportedLanguage here. A field added to the
            // network model is not stored until a line is added here.
            Id = creator.Id;
            Name = creator.Name;
            NameTranslation = creator.NameTranslation;
            AvatarUrl = creator.AvatarUrl;
            Bio = creator.Bio;
            BioTranslation = creator.BioTranslation;
            ImgBackground = creator.ImgBackground;
            AvatarHighlight = creator.AvatarHighlight;
            FollowersCount = creator.FollowersCount;
            CreatorSequence = creator.CreatorSequence;
            SupportedLanguage = creator.SupportLanguage;
            SupportedLanguageTranslation = creator.SupportLanguageTranslation;
        }
    }

    /// <summary>
    /// Account holding the ids and tokens of each login route (guest, WeChat, Facebook, email);
    /// routes the user never used keep their defaults, null for strings and 0 for FacebookUserId.
    /// </summary>
    public class UserAccount
    {
        #region Properties
        /// <summary>
        /// A new instance draws a fresh ObjectId; a value read back from storage replaces it
        /// through the setter, so the generated one only matters for records not yet saved.
        /// </summary>
        private ObjectId _id = ObjectId.NewObjectId();
        public ObjectId Id
        {
            get { return this._id; }
            set { this._id = value; }
        }

        private int _playerId;
        public int PlayerId
        {
            get { return this._playerId; }
            set { this._playerId = value; }
        }

        private string _token;
        public string Token
        {
            get { return this._token; }
            set { this._token = value; }
        }

        private string _guestId;
        public string GuestId
        {
            get { return this._guestId; }
            set { this._guestId = value; }
        }

        private string _weChatUserId;
        public string WeChatUserId
        {
            get { return this._weChatUserId; }
            set { this._weChatUserId = value; }
        }

        private string _weChatTokenid;
        public string WeChatToken
        {
            get { return this._weChatTokenid; }
            set { this._weChatTokenid = value; }
        }

        /// <summary>
        /// Kept as a number, unlike the string WeChat id, so an unset value reads as 0 rather than
        /// null.
        /// </summary>
        private long _facebookUserId;
        public long FacebookUserId
        {
            get { return this._facebookUserId; }
            set { this._facebookUserId = value; }
        }

        private string _facebookTokenId;
        public string FacebookToken
        {
            get { return this._facebookTokenId; }
            set { this._facebookTokenId = value; }
        }

        private string _email;
        public string Email
        {
            get { return this._email; }
            set { this._email = value; }
        }

        private string _emailPassword;
        public string EmailPassword
        {
            get { return this._emailPassword; }
            set { this._emailPassword = value; }
        }

        /// <summary>
        /// Starts empty instead of null, so readers can use UserName without a null check unless a
        /// caller assigns null.
        /// </summary>
        private string _userName = string.Empty;
        public string UserName
        {
            get { return this._userName; }
            set { this._userName = value; }
        }

        private string _avatarName;
        public string AvatarName
        {
            get { return this._avatarName; }
            set { this._avatarName = value; }
        }

        /// <summary>
        /// Never set, this stays DateTime.MinValue, which compares earlier than any real date.
        /// </summary>
        private DateTime _vipexpirationDate;
        public DateTime VIPExpirationDate
        {
            get { return this._vipexpirationDate; }
            set { this._vipexpirationDate = value; }
        }
        #endregion
    }

    /// <summary>
    /// Progress for one language; the English and Korean classes below have the same three members
    /// and defaults, and a change in shape here is not carried over to them.
    /// </summary>
    public class UserAchievementChineseLanguage
    {
        #region Properties
        private UserLevel _userLevel;
        public UserLevel UserLevel
        {
            get { return this._userLevel; }
            set { this._userLevel = value; }
        }

        private int _userTotalStarCount;
        public int UserTotalStarCount
        {
            get { return this._userTotalStarCount; }
            set { this._userTotalStarCount = value; }
        }

        /// <summary>
        /// A new record aims at 30 stars for its next badge, while UserTotalStarCount starts at 0.
        /// </summary>
        private int _nextBadgeGoal = 30;
        public int NextBadgeGoal
        {
            get { return this._nextBadgeGoal; }
            set { this._nextBadgeGoal = value; }
        }
        #endregion
    }

    public class UserAchievementEnglishLanguage
    {
        #region Properties       
        private UserLevel _userLevel;
        public UserLevel UserLevel
        {
            get { return this._userLevel; }
            set { this._userLevel = value; }
        }

        private int _userTotalStarCount;
        public int UserTotalStarCount
        {
            get { return this._userTotalStarCount; }
            set { this._userTotalStarCount = value; }
        }

        private int _nextBadgeGoal = 30;
        public int NextBadgeGoal
        {
            get { return this._nextBadgeGoal; }
            set { this._nextBadgeGoal = value; }
        }
        #endregion
    }

    public class UserAchievementKoreanLanguage
    {
        #region Properties
        private UserLevel _userLevel;
        public UserLevel UserLevel
        {
            get { return this._userLevel; }
            set { this._userLevel = value; }
        }

        private int _userTotalStarCount;
        public int UserTotalStarCount
        {
            get { return this._userTotalStarCount; }
            set { this._userTotalStarCount = value; }
        }

        private int _nextBadgeGoal = 30;
        public int NextBadgeGoal
        {
            get { return this._nextBadgeGoal; }
            set { this._nextBadgeGoal = value; }
        }
        #endregion
    }

    /// <summary>
    /// Achievement record that keeps the progress as one string instead of typed fields; LanguageId
    /// tells which language the string belongs to.
    /// </summary>
    public class UserAchievementV2
    {
        #region Properties
        private ObjectId _id = ObjectId.NewObjectId();
        public ObjectId Id
        {
            get { return this._id; }
            set { this._id = value; }
        }

        /// <summary>
        /// Defaults to english, so a record saved without setting the language is filed under
        /// English.
        /// </summary>
        private EnumLanguage _languageId = EnumLanguage.english;
        public EnumLanguage LanguageId
        {
            get { return this._languageId; }
            set { this._languageId = value; }
        }

        /// <summary>
        /// Empty rather than null on a fresh record, so a reader gets an empty string before any
        /// data is written.
        /// </summary>
        private string _userAchievementData = string.Empty;
        public string UserAchievementData
        {
            get { return this._userAchievementData; }
            set { this._userAchievementData = value; }
        }
        #endregion
    }

    /// <summary>
    /// Profile with a separate set of fields for each login provider, WeChat and Facebook, beside
    /// the guest id and access token.
    /// </summary>
    public class UserProfile
    {
        #region Properties
        private ObjectId _id = ObjectId.NewObjectId();
        public ObjectId Id
        {
            get { return this._id; }
            set { this._id = value; }
        }

        private string _guestId;
        public string GuestId
        {
            get { return this._guestId; }
            set { this._guestId = value; }
        }

        private string _accessToken;
        public string AccessToken
        {
            get { return this._accessToken; }
            set { this._accessToken = value; }
        }

        private string _wechatUsername;
        public string WeChatUsername
        {
            get { return this._wechatUsername; }
            set { this._wechatUsername = value; }
        }

        private string _wechatUserId;
        public string WeChatUserId
        {
            get { return this._wechatUserId; }
            set { this._wechatUserId = value; }
        }

        private string _wechatToken;
        public string WeChatToken
        {
            get { return this._wechatToken; }
            set { this._wechatToken = value; }
        }

        private string _facebookUsername;
        public string FacebookUsername
        {
            get { return this._facebookUsername; }
            set { this._facebookUsername = value; }
        }

        private long _facebookUserId;
        public long FacebookUserId
        {
            get { return this._facebookUserId; }
            set { this._facebookUserId = value; }
        }

        private string _facebookToken;
        public string FacebookToken
        {
            get { return this._facebookToken; }
            set { this._facebookToken = value; }
        }

        /// <summary>
        /// Unset, this holds the enum's zero value, so a default cannot be told apart from
        /// whichever member has the value 0.
        /// </summary>
        private RegistrationMethod _registrationMethod;
        public RegistrationMethod RegistrationMethod
        {
            get { return this._registrationMethod; }
            set { this._registrationMethod = value; }
        }
        #endregion
    }

    /// <summary>
    /// Unlike UserProfile, holds one generic bound account described by an id, a type, a username
    /// and a token, plus purchase and VIP state.
    /// </summary>
    public class UserProfileV2
    {
        #region Properties
        private ObjectId _id = ObjectId.NewObjectId();
        public ObjectId Id
        {
            get { return this._id; }
            set { this._id = value; }
        }

        private string _guestId;
        public string GuestId
        {
            get { return this._guestId; }
            set { this._guestId = value; }
        }

        private string _accessToken;
        public string AccessToken
        {
            get { return this._accessToken; }
            set { this._accessToken = value; }
        }

        private string _bindAccountUserId;
        public string BindAccountUserId
        {
            get { return this._bindAccountUserId; }
            set { this._bindAccountUserId = value; }
        }

        /// <summary>
        /// Nullable, so null stands for a profile with no bound account type; readers must check
        /// HasValue before using the value.
        /// </summary>
        private BindAccountType? _bindAccountTypeId;
        public BindAccountType? BindAccountTypeId
        {
            get { return this._bindAccountTypeId; }
            set { this._bindAccountTypeId = value; }
        }

        private string _bindAccountUsername;
        public string BindAccountUsername
        {
            get { return this._bindAccountUsername; }
            set { this._bindAccountUsername = value; }
        }

        private string _bindAccountAccessToken;
        public string BindAccountAccessToken
        {
            get { return this._bindAccountAccessToken; }
            set { this._bindAccountAccessToken = value; }
        }

        private RegistrationMethod _registrationMethod;
        public RegistrationMethod RegistrationMethod
        {
            get { return this._registrationMethod; }
            set { this._registrationMethod = value; }
        }

        /// <summary>
        /// Starts as an empty array so callers can loop over or count product ids without a null
        /// check.
        /// </summary>
        private string[] _productId = new string[0];
        public string[] ProductId
        {
            get { return this._productId; }
            set { this._productId = value; }
        }

        /// <summary>
        /// Kept apart from UserVip below; nothing in this class keeps the two in step.
        /// </summary>
        private bool _isUserVip;
        public bool IsUserVip
        {
            get { return this._isUserVip; }
            set { this._isUserVip = value; }
        }

        /// <summary>
        /// The store subscription of the user, as the server last confirmed it.
        /// </summary>
        private UserVip _userVip = new UserVip();
        /// <summary>
        /// Created up front so UserVip is not null on a new profile.
        /// </summary>
        public UserVip UserVip
        {
            get { return this._userVip; }
            set { this._userVip = value; }
        }
        #endregion
    }
}
