/*
 * Describes one video library entry as a mutable record: title, thumbnail, video id plus a
 * separate Bilibili cid, a China-only flag, language, category and source enums, a sequence number
 * and an active flag, each a plain getter/setter over a backing field with no validation.
 */
using LiteDB;
using EvroTro.Core;


namespace EvroTro.Services.Data.Models
{
	public class VideoLibrary
	{
        private string _Title;
        private string _Thumbnail;
        private string _VideoID;
        private string _BilibiliCid;

        private bool _ForChinaUseOnly;
        /// <summary>
        /// A new instance starts as English, Phonics and Youtube; the other fields keep type
        /// defaults, so isActive is false, Sequence is 0 and strings are null until set.
        /// </summary>
        private EnumLanguage _LanguageId = EnumLanguage.english;
        private EnumVideoLibraryCategory _CategoryId = EnumVideoLibraryCategory.Phonics;
        private EnumVideoLibrarySource _Source = EnumVideoLibrarySource.Youtube;
        private int _Sequence;
        private bool _isActive;
        public VideoLibrary() { }

        public string Title { get => _Title; set => _Title = value; }
        public string Thumbnail { get => _Thumbnail; set => _Thumbnail = value; }
        public string VideoID { get => _VideoID; set => _VideoID = value; }
        public string BilibiliCid { get => _BilibiliCid; set => _BilibiliCid = value; }
        public bool ForChinaUseOnly { get => _ForChinaUseOnly; set => _ForChinaUseOnly = value; }
        public EnumLanguage LanguageId { get => _LanguageId; set => _LanguageId = value; }
        public EnumVideoLibraryCategory CategoryId { get => _CategoryId; set => _CategoryId = value; }
        public EnumVideoLibrarySource Source { get => _Source; set => _Source = value; }
        public int Sequence { get => _Sequence; set => _Sequence = value; }
        public bool isActive { get => _isActive; set => _isActive = value; }
    }
}
