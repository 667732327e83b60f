/*
 * Builds the display state for one language level on the home page: titles, description and image
 * copied from a LanguageLevel, plus star totals and a progress ratio computed from the given
 * packages and per-word star counts. The constructor computes every value once and wraps each in
 * its own ReactiveProperty, and the getters at the end expose them for binding. Values derived in
 * the constructor are snapshots and are not recomputed if a source property is later changed. The
 * star image is chosen by language id and level through the lookup methods below.
 */
using System.Collections.Generic;
using System.Linq;
using EvroTro.Services.Data.Models;
using Reactive.Bindings;

namespace EvroTro.Pages.HomePage
{
    public class LanguageLevelPackageViewModel
    {
        readonly ReactiveProperty<int> level;
        readonly ReactiveProperty<string> levelTitle;
        readonly ReactiveProperty<string> levelSubTitle;
        readonly ReactiveProperty<string> levelDesc;
        readonly ReactiveProperty<string> levelImg;
        readonly ReactiveProperty<int> levelTotalStarEarned;
        readonly ReactiveProperty<int> levelTotalStarCount;
        readonly ReactiveProperty<double> packagesProgress;
        readonly ReactiveProperty<string> packagesTotalStarImage;
        readonly ReactiveProperty<bool> isPackageVip;
        readonly ReactiveProperty<int> languageId;
        readonly ReactiveProperty<bool> isIPA;
        readonly ReactiveProperty<bool> active;
        readonly ReactiveProperty<bool> activeForSpeakChallenge;
        readonly ReactiveProperty<bool> homepageTutorialVisible;
        readonly ReactiveProperty<bool> playLottieHomepageTutorialAnimation;
        readonly ReactiveProperty<string> produtId;

        public LanguageLevelPackageViewModel(LanguageLevel languageLevel, IEnumerable<Package> pack,
                                             IEnumerable<WordStarCount> starCounts, bool isShowHomepageTutorial)
        {
            level = new ReactiveProperty<int>(languageLevel.Level);
            levelTitle = new ReactiveProperty<string>(languageLevel.LevelTitle);
            levelSubTitle = new ReactiveProperty<string>(languageLevel.LevelSubTitle);
            levelDesc = new ReactiveProperty<string>(languageLevel.LevelDesc);
            levelImg = new ReactiveProperty<string>(languageLevel.LevelImg);

            // Earned stars are the sum of StarCount over the entries whose Level equals this
            // level; entries for other levels are ignored and an empty sequence gives 0.
            levelTotalStarEarned = new ReactiveProperty<int>(starCounts.Where(e => e.Level == languageLevel.Level)
                                                                       .Sum(e => (int)e.StarCount));

            // The maximum is three stars per word: each package at this level contributes its word
            // count times 3, and a package whose Words is null contributes 0. For example,
            // packages of 10 and 5 words give (10 + 5) × 3 = 45.
            levelTotalStarCount =
                new ReactiveProperty<int>(pack.Where(e => e.Level.Equals(languageLevel.Level)).Sum(e =>
                                                                                                       (e.Words?
                                                                                                        .Count() ?? 0) * 3));

            // This reads back through the Level… properties, so it must stay after the two
            // assignments above. With 9 stars earned out of 45 the ratio is 0.2. When both totals
            // are 0 the double division gives NaN, which is stored as 0.
            var p = (double)LevelTotalStarEarned.Value / LevelTotalStarCount.Value;
            packagesProgress = new ReactiveProperty<double>(double.IsNaN(p) ? 0 : p);
            // Level.Value is read here, so the level field must already be assigned.
            packagesTotalStarImage = new ReactiveProperty<string>(GetTotalStarImage(Level.Value, languageLevel.LanguageId));

            isPackageVip = new ReactiveProperty<bool>(languageLevel.PackageVip);
            languageId = new ReactiveProperty<int>(languageLevel.LanguageId);
            isIPA = new ReactiveProperty<bool>(languageLevel.isIPA);
            active = new ReactiveProperty<bool>(languageLevel.isActive);
            activeForSpeakChallenge = new ReactiveProperty<bool>(languageLevel.isActiveForSpeakChallenge);
            // The tutorial is shown, and its animation flag set, only on the level 1 item and only
            // when the caller asks for it. Both properties start from this same value.
            var hasHomepageTutorialVisible = isShowHomepageTutorial && languageLevel.Level == 1;
            homepageTutorialVisible = new ReactiveProperty<bool>(hasHomepageTutorialVisible);
            playLottieHomepageTutorialAnimation = new ReactiveProperty<bool>(hasHomepageTutorialVisible);
            produtId = new ReactiveProperty<string>(languageLevel.ProductId); 
        }

        /// <summary>
        /// Language id 1 uses the English table and id 3 uses the Chinese table. Any other id gives
        /// an empty string whatever the level.
        /// </summary>
        public string GetTotalStarImage(int level, int languageId)
        {
            var resource = string.Empty;
            if (languageId == 1)
            {
                resource = GetEnglishPackageTotalStarImage(level);
            }
            else if (languageId == 3)
            {
                resource = GetChinesePackageTotalStarImage(level);
            }

            return resource;
        }

        /// <summary>
        /// This maps levels 1, 2, 3 and 100 to one of two resource names; levels 1 and 100 share
        /// one name, and 2 and 3 share the other. Any other level gives an empty string.
        /// </summary>
        public string GetEnglishPackageTotalStarImage(int level)
        {
            var resource = string.Empty;
            switch (level)
            {
                case 1:
                    resource = "hp27FILLSTARBtn";
                    break;
                case 2:
                    resource = "hp27btn";
                    break;
                case 3:
                    resource = "hp27btn";
                    break;
                case 100:
                    resource = "hp27FILLSTARBtn";
                    break;
            }

            return resource;
        }

        /// <summary>
        /// Levels 1 and 2 map to one resource name and levels 3 and 100 to another. Unlisted levels
        /// give an empty string.
        /// </summary>
        public string GetChinesePackageTotalStarImage(int level)
        {
            var resource = string.Empty;
            switch (level)
            {
                case 1:
                    resource = "hp27btn";
                    break;
                case 2:
                    resource = "hp27btn";
                    break;
                case 3:
                    resource = "hp23btn";
                    break;
                case 100:
                    resource = "hp23btn";
                    break;
            }

            return resource;
        }


        /// <summary>
        /// These are get-only wrappers over readonly fields, so each property object is fixed for
        /// the item's lifetime, while its Value can still be changed by bound views or other code.
        /// </summary>
        public ReactiveProperty<int> Level { get { return level; } }
        public ReactiveProperty<string> LevelTitle { get { return levelTitle; } }
        public ReactiveProperty<string> LevelSubTitle { get { return levelSubTitle; } }
        public ReactiveProperty<string> LevelDesc { get { return levelDesc; } }
        public ReactiveProperty<string> LevelImg { get { return levelImg; } }
        public ReactiveProperty<int> LevelTotalStarEarned { get { return levelTotalStarEarned; } }
        public ReactiveProperty<int> LevelTotalStarCount { get { return levelTotalStarCount; } }
        public ReactiveProperty<double> PackagesProgress { get { return packagesProgress; } }
        public ReactiveProperty<string> PackagesTotalStarImage { get { return packagesTotalStarImage; } }

        public ReactiveProperty<bool> IsPackageVip { get { return isPackageVip; } }
        public ReactiveProperty<int> LanguageId { get { return languageId; } }
        public ReactiveProperty<bool> IsIPA { get { return isIPA; } }
        public ReactiveProperty<bool> isActive { get { return active; } }
        public ReactiveProperty<bool> isActiveForSpeakChallenge { get { return activeForSpeakChallenge; } }

        public ReactiveProperty<bool> isHomepageTutorialVisible { get { return homepageTutorialVisible; } }
        public ReactiveProperty<bool> isPlayLottieHomepageTutorialAnimation { get { return playLottieHomepageTutorialAnimation; } }
        public ReactiveProperty<string> ProdutId { get { return produtId; } }

    }
}
