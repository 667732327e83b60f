/*
 * Wraps one of the user's MyPackage records as a home-page list item. The base item receives the
 * package's title, translation, description, word count and creator details, and this class keeps
 * the package and record alongside reactive id, VIP, new and play-status values. myPackage.Package
 * and its Words are dereferenced without a null check and must be present. A missing Creator gives
 * creator id 0 and null creator strings.
 */
using EvroTro.Enums;
using EvroTro.Services.Data.Models;
using Reactive.Bindings;

namespace EvroTro.Pages.HomePage
{
    public class MyPackagesItemViewModel : ItemViewModel
    {
        readonly Package package;
        readonly MyPackage myPackage;
        readonly ReactiveProperty<int> id;
        readonly ReactiveProperty<bool> isVip;
        readonly ReactiveProperty<bool> isNew;
        readonly ReactiveProperty<PlayStatus> playerStatus;

        /// <summary>
        /// The item shows the package of the user's MyPackage record.
        /// </summary>
        public MyPackagesItemViewModel(MyPackage myPackage, bool isNew, PlayStatus playerStatus)
            : base(myPackage.Package.Title, myPackage.Package.TanslationTitle, myPackage.Package.Description,
                   myPackage.Package.Words.Length, myPackage.Package.Creator?.Id ?? 0, myPackage.Package.Creator?.Name,
                   myPackage.Package.Creator?.AvatarUrl, myPackage.Package.Creator?.Bio,
                   myPackage.Package.Creator?.ImgBackground, myPackage.Package.Creator?.SupportedLanguageTranslation,
                   myPackage.Package.Creator?.SupportedLanguage, myPackage.Package.Creator?.NameTranslation)
        {
            this.package = myPackage.Package;
            this.myPackage = myPackage;
            // Id holds the MyPackage record's id, not the wrapped package's id.
            this.id = new ReactiveProperty<int>(myPackage.Id);
            this.isVip = new ReactiveProperty<bool>(myPackage.Package.IsVip);
            this.isNew = new ReactiveProperty<bool>(isNew);
            this.playerStatus = new ReactiveProperty<PlayStatus>(playerStatus);
        }

        public Package Package => package;
        public MyPackage MyPackage => myPackage;
        public ReactiveProperty<int> Id => id;
        public ReactiveProperty<bool> IsVip=>isVip;
        public ReactiveProperty<bool> IsNew => isNew;
        public ReactiveProperty<PlayStatus> PlayerStatus => playerStatus;
    }
}
