/*
 * View model for a rating popup, exposing two commands the XAML binds to. Rate-us plays a sound,
 * pulses the tapped image, marks rating as done in settings, opens the Android store review page
 * and closes the popup. Close only plays the sound and pops the popup. Both subscriptions are
 * added to Disposables.
 */
using System;
using System.Threading.Tasks;
using EvroTro.Core;
using EvroTro.Helpers;
using EvroTro.ViewModels;
using FFImageLoading.Forms;
using Acr.UserDialogs;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Reactive.Bindings;
using Reactive.Bindings.Extensions;
using Plugin.StoreReview;

namespace EvroTro.Pages.PopUpPage
{
    public class ChinaRatingPopUpPageModel : PageModelBase
    {
        /// <summary>
        /// The command parameter is the tapped CachedImage, which the press animation runs on.
        /// </summary>
        private readonly AsyncReactiveCommand<CachedImage> _rateUsCommand = new AsyncReactiveCommand<CachedImage>();
        public AsyncReactiveCommand<CachedImage> RateUsCommand => _rateUsCommand;
        
        private readonly AsyncReactiveCommand _closeRatingPopupCommand = new AsyncReactiveCommand();
        public AsyncReactiveCommand CloseRatingPopupCommand => _closeRatingPopupCommand;
        
        public ChinaRatingPopUpPageModel()
        {
            RateUsCommand.Subscribe(async (image) =>
            {
                PlayBubbleSoundEffect();
                // Keeping the start scale returns the image to its exact size, e.g. 1.0 shrinks to
                // 0.9 over 100 ms, then grows back to 1.0.
                double originalValue = image.Scale;
                await image.ScaleTo(originalValue - 0.1, 100);
                
                await image.ScaleTo(originalValue, 100);
                await Task.Delay(100);
                // Set before the store opens, so completion is stored whether or not a review is
                // left.
                Settings.IsUserCompleteRating = true;
                CrossStoreReview.Current.OpenStoreReviewPage(AppConstants.AppIdAndroid);
                await Task.Delay(100);
                
                // 目前測試中發生一種bug是，Scale的動畫還未播完或未執行，popup就被KILL，因此近製加上Delay 機制，等動畫播放完才關閉。
                await PopupNavigation.Instance.PopAsync();
            }).AddTo(Disposables);

                        CloseRatingPopupCommand.Subscribe(async () =>
                        {
                            PlayBubbleSoundEffect();
                            await PopupNavigation.Instance.PopAsync();
                        }).AddTo(Disposables);
                    }
                
                    /// <summary>
                    /// Only defers to the base class; initData is not used here.
                    /// </summary>
                    public override void Init(object initData)
                    {
                        base.Init(initData);
                    }
                }
            }
