using Xamarin.Forms;
using Reactive.Bindings;
using EvroTro.Enums;
using EvroTro.Services.Data.Models;

namespace EvroTro.Pages.HomePage
{
    /// <summary>
    /// A package item with its VIP flag, the home tab it belongs to, whether the learn-completed
    /// frame shows, and its image. All are bindable properties.
    /// </summary>
    public class PackageSamanthaItemViewModel : ItemViewModelSamantha
    {
        readonly Package package;
        readonly ReactiveProperty<bool> isVip;
        readonly ReactiveProperty<HomePage2Tab> homePageTabType;
        readonly ReactiveProperty<bool> isShowLearnCompletedFrame;
        readonly ReactiveProperty<ImageSource> packageImage;

        public Package Package => package;
        public ReactiveProperty<bool> IsVip { get { return isVip; } }
        public ReactiveProperty<HomePage2Tab> HomePageTabType { get { return homePageTabType; } }
        public ReactiveProperty<bool> IsShowLearnCompletedFrame { get { return isShowLearnCompletedFrame; } }
        public ReactiveProperty<ImageSource> PackageImage { get { return packageImage; } }
    }
}
