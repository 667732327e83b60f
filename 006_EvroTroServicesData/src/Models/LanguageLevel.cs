/*
 * Plain settable properties describe one learning level of a language, with flags named for IPA,
 * VIP and speak-challenge use.
 */
using Newtonsoft.Json;

namespace EvroTro.Services.Data.Models
{
    public class LanguageLevel
    {
        public int Level { get; set; }
        public string LevelTitle { get; set; }
        public string LevelSubTitle { get; set; }
        public string LevelDesc { get; set; }
        public string LevelImg { get; set; }
        public bool PackageVip { get; set; }
        public int LanguageId { get; set; }
        public bool isIPA { get; set; }
        public bool isActive { get; set; }
        public bool isActiveForSpeakChallenge { get; set; }
        /// <summary>
        /// ProductId starts as an empty string rather than null, so reads before assignment get a
        /// non-null value.
        /// </summary>
        public string ProductId { get; set; } = string.Empty;
    }
}
