/*
 * Handles the OK button of a popup that resets stars: Init takes an optional list of package ids
 * and the selected learning language. OnOk replaces the user's achievement record for that
 * language with an empty one and clears word star counts for the packages. It then shows a success
 * or failure alert before deferring to the base OK handling.
 */
using EvroTro.Helpers;
using EvroTro.Pages.Abstractions;
using EvroTro.Services.Data;
using EvroTro.Services.Data.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace EvroTro.Pages.PopUpPage
{
    public class ResetStarPageModel : OkCancelPopupPageModel
    {

        private readonly IUserData _UserData;
        private readonly IPackagesData _PackageData;
        private EnumLanguage _EnumLanguage;
        private UserAchievementV2 _UserAchievement;
        /// <summary>
        /// Set only when Init receives an IEnumerable&lt;int&gt;; if still null at OK time, OnOk
        /// fills it.
        /// </summary>
        private IEnumerable<int> _PackageIdList;

        public ResetStarPageModel(IUserData userData, IPackagesData packageData)
        {
            _UserData = userData;
            _PackageData = packageData;
        }

        public override void Init(object initData)
        {
            base.Init(initData);
            if (initData != null)
            {
                if (initData is IEnumerable<int>)
                {
                    _PackageIdList = (IEnumerable<int>)initData;
                }
            }
            // Cast from the stored language id; only english and chinese get an achievement reset
            // in OnOk.
            _EnumLanguage = (EnumLanguage)Settings.SelectedLearningLanguageId;
        }


        protected override Task OnOk()
        {
            try
            {
                if (_PackageIdList == null)
                {
                    // Fallback: ids of every loaded package whose language matches the current
                    // learning language.
                    _PackageIdList = _PackageData.LoadPackages().Where(x => x.LanguageId == Settings.SelectedLearningLanguageId).Select(x => x.Id).ToList();
                }

                _UserAchievement = new UserAchievementV2();
                if (_EnumLanguage == EnumLanguage.english)
                {
                    var enLang = new UserAchievementEnglishLanguage();
                    
                    _UserAchievement.LanguageId = EnumLanguage.english;
                    // UserAchievementToJson takes one slot per language; the unused one is passed
                    // as null.
                    _UserAchievement.UserAchievementData = _UserData.UserAchievementToJson(enLang, null, _EnumLanguage);
                    _UserData.SaveUserAchievement(_UserAchievement, _EnumLanguage);
                }
                else if (_EnumLanguage == EnumLanguage.chinese)
                {
                    var chLang = new UserAchievementChineseLanguage();

                    _UserAchievement.LanguageId = EnumLanguage.chinese;
                    _UserAchievement.UserAchievementData = _UserData.UserAchievementToJson(null, chLang, _EnumLanguage);
                    _UserData.SaveUserAchievement(_UserAchievement, _EnumLanguage);
                }
                // Star counts are cleared even when the language had no achievement reset; the
                // returned flag picks the alert text.
                if (_PackageData.ClearWordStarCount(_PackageIdList))
                    CoreMethods.DisplayAlert(AppResources.Ulingo, AppResources.ResetAllWordsStarSuccessful, AppResources.okay);
                else
                    CoreMethods.DisplayAlert(AppResources.Ulingo, AppResources.ResetAllWordsStarFail, AppResources.okay);
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return base.OnOk();
        }
    }
}
