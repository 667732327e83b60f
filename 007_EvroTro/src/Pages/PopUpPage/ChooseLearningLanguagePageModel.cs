/*
 * Backs a popup where the user picks one of three learning languages and confirms the choice. The
 * selection command keeps exactly one of three bound flags true and records a numeric id. The OK
 * command writes that id to Settings, completes taskCompletion with true and pops the popup. Init
 * must run first to set the English default, and one shared flag blocks every tap once OK has
 * begun.
 */
using System;
using EvroTro.ViewModels;
using Xamarin.Forms;
using Rg.Plugins.Popup.Services;
using EvroTro.Services.Data.Models;
using Reactive.Bindings;
using EvroTro.Helpers;
using System.Threading.Tasks;
using FFImageLoading.Forms;

namespace EvroTro.Pages.PopUpPage
{
    public class ChooseLearningLanguagePageModel : PageModelBase
    {
        #region field

        /// <summary>
        /// Id written to Settings on OK: 1 for English, 2 for Korean, 3 for Chinese, as set by the
        /// selection command and by Init.
        /// </summary>
        int selectedLearningLaguageId;
        /// <summary>
        /// Set by the OK command before its first await, and it stays set, so both commands ignore
        /// every tap after the first OK.
        /// </summary>
        bool isTapValid = false;

        #endregion
        #region initial

        /// <summary>
        /// Flags bound by the view. The selection command sets the chosen one true and the other
        /// two to its negation, so exactly one is true at a time.
        /// </summary>
        private readonly ReactiveProperty<bool> _isEnglishLearningLanguageSelected = new ReactiveProperty<bool>();
        private readonly ReactiveProperty<bool> _isChineseLearningLanguageSelected = new ReactiveProperty<bool>();
        private readonly ReactiveProperty<bool> _isKoreanLearningLanguageSelected = new ReactiveProperty<bool>();

        public ReactiveProperty<bool> isEnglishLearningLanguageSelected => _isEnglishLearningLanguageSelected;
        public ReactiveProperty<bool> isChineseLearningLanguageSelected => _isChineseLearningLanguageSelected;
        public ReactiveProperty<bool> isKoreanLearningLanguageSelected => _isKoreanLearningLanguageSelected;

        private readonly ReactiveProperty<string> _btnChineseLanguageImageSource = new ReactiveProperty<string>();

        public ReactiveProperty<string> btnChineseLanguageImageSource => _btnChineseLanguageImageSource;

        public override void Init(object initData)
        {
            base.Init(initData);
            // English is the default and matches id 1, so pressing OK without choosing still saves
            // a defined id.
            isEnglishLearningLanguageSelected.Value = true;
            isChineseLearningLanguageSelected.Value = false;
            isKoreanLearningLanguageSelected.Value = false;

            selectedLearningLaguageId = 1;

            btnChineseLanguageImageSource.Value = Common.ImageSourceForChinaVersion(AppResources.btnChineseLanguage);

        }

        /// <summary>
        /// Awaited by whoever opened the popup. Only the OK command completes it, always with true,
        /// and the isTapValid guard keeps SetResult from being called twice, which would throw.
        /// </summary>
        public TaskCompletionSource<bool> taskCompletion = new TaskCompletionSource<bool>();

        public Command<EnumLanguage> SelectLearningLanguageCommand
        {
            get
            {
                return new Command<EnumLanguage>((currentType) =>
                {
                    // Choices are ignored once OK has been tapped, so the saved id cannot change
                    // while the popup is closing.
                    if (!isTapValid)
                    {
                        PlayBubbleSoundEffect();

                        if (currentType == EnumLanguage.english)
                        {
                            selectedLearningLaguageId = 1;
                            isEnglishLearningLanguageSelected.Value = true;
                            isChineseLearningLanguageSelected.Value = !isEnglishLearningLanguageSelected.Value;
                            isKoreanLearningLanguageSelected.Value = !isEnglishLearningLanguageSelected.Value;
                        }
                        else if (currentType == EnumLanguage.chinese)
                        {
                            selectedLearningLaguageId = 3;
                            isChineseLearningLanguageSelected.Value = true;
                            isEnglishLearningLanguageSelected.Value = !isChineseLearningLanguageSelected.Value;
                            isKoreanLearningLanguageSelected.Value = !isChineseLearningLanguageSelected.Value;
                        }
                        else if(currentType == EnumLanguage.korean)
                        {
                            selectedLearningLaguageId = 2;
                            isKoreanLearningLanguageSelected.Value = true;
                            isEnglishLearningLanguageSelected.Value = !isKoreanLearningLanguageSelected.Value;
                            isChineseLearningLanguageSelected.Value = !isKoreanLearningLanguageSelected.Value;
                        }
                    }
                });
            }
        }

        public Command<CachedImage> OkCommnad
        {
            get
            {
                return new Command<CachedImage>(async (btnSource) =>
                {
                    if (!isTapValid)
                    {
                        isTapValid = true;
                        PlayBubbleSoundEffect();
                        // Dims the tapped button to half opacity over 100 ms as tap feedback, then
                        // restores it after the popup has been popped.
                        await Task.WhenAll(btnSource.FadeTo(0.5, 100));

                        Settings.SelectedLearningLanguageId = selectedLearningLaguageId;

                        // Completed before PopAsync, so the waiting caller resumes with the choice
                        // already saved in Settings.
                        taskCompletion.SetResult(true);

                        await PopupNavigation.Instance.PopAsync();

                        await Task.WhenAll(btnSource.FadeTo(1, 100));
                    }
                });
            }
        }
        #endregion

    }
}
