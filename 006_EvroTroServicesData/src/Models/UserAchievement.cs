/*
 * Stores one user's achievement state as a LiteDB document: star total, level, language, the next
 * star goal, and one flag per star-count badge and per lesson badge. The class has no logic; other
 * code sets the flags and totals.
 */
using LiteDB;

namespace EvroTro.Services.Data.Models
{
    public class UserAchievement
    {
        /// <summary>
        /// Parameterless construction leaves every value at its property initializer.
        /// </summary>
        public UserAchievement()
        {

        }

        /// <summary>
        /// Each new instance gets a fresh ObjectId, so two unsaved objects never share an Id.
        /// </summary>
        public ObjectId Id { get; set; } = ObjectId.NewObjectId();

        public int UserTotalStarCount { get; set; }
        public UserLevel UserLevel { get; set; }
        public int LanguageId { get; set; } = 1;
        /// <summary>
        /// Starts at 30, the lowest star badge threshold.
        /// </summary>
        public int NextBadgeGoal { get; set; } = 30;

        #region ( Star Badge Achievement )
        /// <summary>
        /// The thresholds widen as they climb: steps of 30 up to 90, then 60 up to 330, 90 up to
        /// 690, 120 up to 1170 and 150 up to 1770. The flags are not checked against
        /// UserTotalStarCount here.
        /// </summary>
        public bool HasAchieve30StarBadge { get; set; }
        public bool HasAchieve60StarBadge { get; set; }
        public bool HasAchieve90StarBadge { get; set; }
        public bool HasAchieve150StarBadge { get; set; }
        public bool HasAchieve210StarBadge { get; set; }
        public bool HasAchieve270StarBadge { get; set; }
        public bool HasAchieve330StarBadge { get; set; }
        public bool HasAchieve420StarBadge { get; set; }
        public bool HasAchieve510StarBadge { get; set; }
        public bool HasAchieve600StarBadge { get; set; }
        public bool HasAchieve690StarBadge { get; set; }
        public bool HasAchieve810StarBadge { get; set; }
        public bool HasAchieve930StarBadge { get; set; }
        public bool HasAchieve1050StarBadge { get; set; }
        public bool HasAchieve1170StarBadge { get; set; }
        public bool HasAchieve1320StarBadge { get; set; }
        public bool HasAchieve1470StarBadge { get; set; }
        public bool HasAchieve1620StarBadge { get; set; }
        public bool HasAchieve1770StarBadge { get; set; }
        #endregion

        #region ( Lesson Badge Achievement )
        
        /// <summary>
        /// Lesson badges are set on their own, apart from the star count.
        /// </summary>
        public bool HasAchieveVowel1Badge { get; set; }
        
        public bool HasAchieveVowel2Badge { get; set; }

        public bool HasAchieveConsonant1Badge { get; set; }

        public bool HasAchieveConsonant2Badge { get; set; }

        public bool HasAchieveLevel1Badge { get; set; }

        public bool HasAchieveLevel2Badge { get; set; }

        public bool HasAchieveLevel3Badge { get; set; }

        public bool HasAchieveLevel4Badge { get; set; }
        #endregion

    }
}
