using EvroTro.Enums;
using EvroTro.Services.Data.Models;
using Reactive.Bindings;

namespace EvroTro.Pages.HomePage
{
    public class PackageItemViewModel : ItemViewModel
    {
        readonly ReactiveProperty<bool> isVip;
        readonly ReactiveProperty<bool> isNew;
        readonly ReactiveProperty<DownloadState> downloadState;

        readonly Package package;

        /// <summary>
        /// The base item is built from the package title, translations, description, word count and
        /// creator details. Package must be non-null; a store package not downloaded yet has no Words
        /// (count 0) and may have no Creator.
        /// </summary>
        public PackageItemViewModel(Package package, DownloadState downloadState,bool isNew)
            : base(package.Title, package.TanslationTitle, package.Description, package.Words?.Length ?? 0,package.Creator?.Id ?? 0,
                   package.Creator?.Name, package.Creator?.AvatarUrl, package.Creator?.Bio,package.Creator?.ImgBackground,
                   package.Creator?.SupportedLanguageTranslation,
                   package.Creator?.SupportedLanguage,package.Creator?.NameTranslation)
        {
            this.package = package;
            // The new badge and download state come from the caller, not the package. Only the VIP
            // flag is read from the package itself.
            this.isNew = new ReactiveProperty<bool>(isNew);
            this.isVip = new ReactiveProperty<bool>(package.IsVip);
            this.downloadState = new ReactiveProperty<DownloadState>(downloadState);
        }

        public ReactiveProperty<bool> IsVip => isVip;
        public ReactiveProperty<bool> IsNew => isNew;
        public ReactiveProperty<DownloadState> DownloadState => downloadState;
        public Package Package => package;
    }
}
