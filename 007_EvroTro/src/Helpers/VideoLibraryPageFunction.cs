using System.Collections.Generic;
using System.Linq;
using EvroTro.Services.Data.Models;

namespace EvroTro.Helpers
{
    /// <summary>
    /// Video library lookups over the built-in LiteDBStaticData.VideoLibraryList.
    /// </summary>
    public class VideoLibraryPageFunction
    {
        /// <summary>
        /// The active videos of a category for the selected learning language, in Sequence order;
        /// videos for China only are listed only in the Chinese market.
        /// </summary>
        public IEnumerable<VideoLibrary> GetVideoLibraries(int categoryId)
        {
            return LiteDBStaticData.VideoLibraryList
                .Where(e => (int)e.CategoryId == categoryId
                    && (int)e.LanguageId == Settings.SelectedLearningLanguageId
                    && e.isActive
                    && (!e.ForChinaUseOnly || Settings.IsChineseMarket))
                .OrderBy(e => e.Sequence)
                .ToList();
        }

        /// <summary>
        /// The embedded player address of a video on its source site; empty when the video has no id.
        /// </summary>
        public string GetVideoUrl(VideoLibrary videoLibrary)
        {
            if (string.IsNullOrEmpty(videoLibrary?.VideoID))
                return string.Empty;

            switch (videoLibrary.Source)
            {
                case EnumVideoLibrarySource.Bilibili:
                    return $"https://player.bilibili.com/player.html?bvid={videoLibrary.VideoID}&cid={videoLibrary.BilibiliCid}";
                case EnumVideoLibrarySource.Youku:
                    return $"https://player.youku.com/embed/{videoLibrary.VideoID}";
                case EnumVideoLibrarySource.HaoKan:
                    return $"https://haokan.baidu.com/v?vid={videoLibrary.VideoID}";
                default:
                    return $"https://www.youtube.com/embed/{videoLibrary.VideoID}";
            }
        }
    }
}
