/*
 * Wraps a package as a home-page item for the ItemViewModelSamantha base, passing the package
 * text, its earned stars, word count, creator details, IPA flag, sequence, level and downloaded
 * flag to the base. The stars come from summing the StarCount of star-count entries whose
 * PackageId matches the package. The same entries also decide whether the completed frame is
 * shown. The tab type and image are stored as given.
 */
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Reactive.Bindings;
using EvroTro.Enums;
using EvroTro.Services.Data.Models;

namespace EvroTro.Pages.HomePage
{
    public class PackageSamanthaItemViewModel : ItemViewModelSamantha
    {
        readonly Package package;
        readonly ReactiveProperty<bool> isVip;
        readonly ReactiveProperty<HomePage2Tab> homePageTabType;
        readonly ReactiveProperty<bool> isShowLearnCompletedFrame;
        readonly ReactiveProperty<ImageSource> packageImage;

        /// <summary>
        /// The stars are those the package's words earned in wordStarCounts; the package counts as
        /// learnt once every word is marked learnt there. The creator is optional.
        /// </summary>
        public PackageSamanthaItemViewModel(Package package, IEnumerable<WordStarCount> wordStarCounts, HomePage2Tab homePageTabType, ImageSource packageImage)
            : base(package.Title, package.TanslationTitle, package.Description,
                   wordStarCounts.Where(e => e.PackageId == package.Id).Sum(e => (int)e.StarCount), (package.Words?.Length ?? 0),
                   package.Creator?.Id ?? 0, package.Creator?.Name, package.Creator?.AvatarUrl, package.Creator?.Bio,
                   package.Creator?.ImgBackground, package.IsIPA, package.Creator?.SupportedLanguageTranslation,
                   package.Creator?.SupportedLanguage, package.Creator?.NameTranslation, package.PackagesSequence,
                   package.Level, package.Downloaded)
        {
            this.package = package;
            this.isVip = new ReactiveProperty<bool>(package.IsVip);
            this.homePageTabType = new ReactiveProperty<HomePage2Tab>(homePageTabType);
            // This compares the number of learnt entries for the package with its word count, so 9
            // learnt entries for a 10-word package give false and 10 give true. It counts entries
            // rather than distinct words. A package with no words, or null Words, always gives
            // true, since any count is at least 0.
            this.isShowLearnCompletedFrame = new ReactiveProperty<bool>(
                wordStarCounts.Count(e => e.PackageId == package.Id && e.IsWordLearnCompleted) >= (package.Words?.Length ?? 0));
            this.packageImage = new ReactiveProperty<ImageSource>(packageImage);
        }

        public Package Package => package;
        public ReactiveProperty<bool> IsVip { get { return isVip; } }
        public ReactiveProperty<HomePage2Tab> HomePageTabType { get { return homePageTabType; } }
        public ReactiveProperty<bool> IsShowLearnCompletedFrame { get { return isShowLearnCompletedFrame; } }
        public ReactiveProperty<ImageSource> PackageImage { get { return packageImage; } }
    }
}
