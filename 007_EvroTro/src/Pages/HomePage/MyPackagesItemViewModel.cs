using EvroTro.Enums;
using EvroTro.Services.Data.Models;
using Reactive.Bindings;

namespace EvroTro.Pages.HomePage
{
    /// <summary>
    /// Pairs a package with the user's own MyPackage record. Id, VIP flag, new badge and play
    /// status are bindable properties.
    /// </summary>
    public class MyPackagesItemViewModel : ItemViewModel
    {
        readonly Package package;
        readonly MyPackage myPackage;
        readonly ReactiveProperty<int> id;
        readonly ReactiveProperty<bool> isVip;
        readonly ReactiveProperty<bool> isNew;
        readonly ReactiveProperty<PlayStatus> playerStatus;

        public Package Package => package;
        public MyPackage MyPackage => myPackage;
        public ReactiveProperty<int> Id => id;
        public ReactiveProperty<bool> IsVip=>isVip;
        public ReactiveProperty<bool> IsNew => isNew;
        public ReactiveProperty<PlayStatus> PlayerStatus => playerStatus;
    }
}
