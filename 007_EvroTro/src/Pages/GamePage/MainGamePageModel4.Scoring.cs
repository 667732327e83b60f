/*
 * Handles the word game page's navigation and playback buttons, loads one word's data into the
 * page's bound values, and scores an attempt from the visualizer. The isSpeaking, isListening,
 * isNext, isPrevious and isPlayback flags act as a shared busy state. StartAction and EndAction
 * bracket each action, and every guarded handler returns early while another action is running.
 * LoadWordData sets wordIndex, allowNext and allowPrevious, and the back and next handlers use
 * these to pick the neighbouring word in CurrentPackage.Words. The scoring method keeps the best
 * star count per word, adds only the improvement to the user's per-language total, and reports
 * each attempt to the API when a connection is present.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using EvroTro.Helpers;
using EvroTro.Services.Data.Models;
using EvroTro.ViewModels;
using FFImageLoading.Forms;
using Plugin.Connectivity;
using Xamarin.Forms;

using static EvroTro.Helpers.Settings;

namespace EvroTro.Pages.GamePage
{
    public partial class MainGamePageModel4 : PageModelBase
    {
        /// <summary>
        /// Unlike the other handlers, this one checks no busy flags. It dims the image to half
        /// opacity for 100 ms, plays the sound, hides the tutorial, starts the listening guide and
        /// then restores full opacity.
        /// </summary>
        public async Task PlayForwardImageFaded(CachedImage image)
        {
            await Task.WhenAll(image.FadeTo(0.5, 100));

            PlayBubbleSoundEffect();
            HideTutorial();
            GuideUserListen();

            await Task.WhenAll(image.FadeTo(1d, 100));
        }

        public async Task PlayBackwardImageFaded(CachedImage image)
        {
            // This returns when another action is running or there is no earlier word, so
            // wordIndex - 1 below is at least zero.
            if (isSpeaking || isListening || isNext || isPlayback || !allowPrevious) return;

            await Task.WhenAll(image.FadeTo(0.5, 100));

            PlayBubbleSoundEffect();
            HideTutorial();
            StartAction(GamePageAction.Previous);
            // If CurrentPackage is null, the null-conditional makes CurrentWord null.
            CurrentWord = CurrentPackage?.Words[wordIndex - 1];
            await InitGamePage(CurrentPackage, CurrentWord);

            // Once the page has moved to the first word, allowPrevious is false, so the button
            // stays dimmed at 0.5.
            if (allowPrevious)
            {
                await Task.WhenAll(image.FadeTo(1d, 100));
            }
        }
        
        public async Task PlayPlaybackImage()
        {
            if (isSpeaking || isListening || isNext || isPrevious || !allowPlayback) return;

            StartAction(GamePageAction.Playback);

            // The storage permission check runs only on macOS. On denial the action is ended
            // before returning so the playback flag does not stay set.
            if(Device.RuntimePlatform == Device.macOS)
            {
                if (!await StorageRuntimePermission())
                {
                    await CoreMethods.DisplayAlert(AppResources.Garvovia, AppResources.PermissionForPlayBack, AppResources.okay);
                    EndAction(GamePageAction.Playback);
                    return;
                }
            }

            // Each buffered incoming sample is handed to the speaker in order. The flag is then
            // held for a fixed two seconds, whatever the length of the samples.
            foreach (var sample in incomingSamples)
            {
                voiceSpeaker.Play(sample);
            }
            await Task.Delay(2000);

            EndAction(GamePageAction.Playback);
        }

        public async Task PlayNextImageFaded(CachedImage image)
        {
            // allowNext is not checked here, because on the last word the handler closes the page
            // instead of advancing.
            if (isSpeaking || isListening || isPrevious || isPlayback) return;

            await Task.WhenAll(image.FadeTo(0.5, 100));

            HideTutorial();

            if (allowNext)
            {
                PlayBubbleSoundEffect();
                StartAction(GamePageAction.Next);
                // allowNext holds only when wordIndex is below Words.Length - 1, so wordIndex + 1
                // is a valid index.
                CurrentWord = CurrentPackage?.Words[wordIndex + 1];
                await InitGamePage(CurrentPackage, CurrentWord);
            }
            else
            {
                // The flag is set before PopPageModel is awaited.
                IsCurrentPagePop = true;
                await CoreMethods.PopPageModel();
            }

            await Task.WhenAll(image.FadeTo(1d, 100));
        }

        /// <summary>
        /// A null packageWord changes nothing. Otherwise this resets the popup and visualizer flags
        /// and fills the image, counter, phrase, phonetic and translation values for the word.
        /// </summary>
        private async Task LoadWordData(EvroTro.Services.Data.Models.Package package, EvroTro.Services.Data.Models.PackageWord packageWord)
        {
            if (packageWord != null)
            {
                ShowVisualizer.Value = false;
                ShowPhrasesSection.Value = true;
                ShowResultPopup.Value = false;

                currentAudioPath = packageWord.OggAudioPath;
                CurrentPackage = package;
                wordIndex = IndexOfWord(package.Words, packageWord);
                // For example, the word at index 2 of a five-word package gives "3/5", with both
                // next (2 < 4) and previous (2 != 0) allowed.
                WordCountText.Value = $"{wordIndex + 1}/{package.Words.Length}";
                defaultImgPath = packageWord.DefaultImagePath;
                uploadImgPath = packageWord.UploadImagePath;

                // Word Image Section
                if (defaultImgPath == null)
                {
                    // With no default image, a fixed resource is shown. When a default exists, the
                    // uploaded image takes precedence over it.
                    WordImageSource.Value = AppResources.DrawerThankYou;
                }
                else
                {
                    if (uploadImgPath != null)
                    {
                        LoadWordImage(uploadImgPath, EvroTro.Enums.StoredFileTypesExtention.png.ToString());
                    }
                    else
                    {
                        LoadWordImage(defaultImgPath, EvroTro.Enums.StoredFileTypesExtention.png.ToString());
                    }
                }
                // UI State Changes
                IsNextWordAvailable.Value = wordIndex >= 0 && wordIndex < package.Words.Length - 1;
                // The range check also keeps next disabled when IndexOfWord yields a negative
                // index.
                allowNext = IsNextWordAvailable.Value;
                allowPrevious = wordIndex != 0;

                if (wordIndex == 0)
                {
                    await PrevCachedImage.FadeTo(0.5, 155);
                }

                // The phrase is always taken from the "enUS" entry of the serialized title.
                Phrase.Value = TranslateExtension.DeserializeObject(packageWord.Title, "enUS");

                // For Pronunciation UI Elements
                if (packageWord.Phonetic.Contains("-"))
                {
                    // English wraps the phonetic in slashes and Chinese opens it with a bracket.
                    // When the text contains "-", the closing mark is left off, so "ka-t" in
                    // English shows "/ka-t". Other languages leave Phonetic as it was.
                    if (currentSelectedLearningLanguage == Services.Data.Models.EnumLanguage.english)
                    {
                        Phonetic.Value = $"/{packageWord.Phonetic}";
                    }
                    else if (currentSelectedLearningLanguage == Services.Data.Models.EnumLanguage.chinese)
                    {
                        Phonetic.Value = $"[{packageWord.Phonetic}";
                    }
                }
                else
                {
                    if (currentSelectedLearningLanguage == Services.Data.Models.EnumLanguage.english)
                    {
                        Phonetic.Value = $"/{packageWord.Phonetic}/";
                    }
                    else if (currentSelectedLearningLanguage == Services.Data.Models.EnumLanguage.chinese)
                    {
                        Phonetic.Value = $"[{packageWord.Phonetic}/";
                    }
                }

                // For translation
                if (ApplicationCulture == "zh-hant" && package.LanguageId == 1)
                {
                    // A translation is set only for these two culture and LanguageId pairs. In
                    // every other case, IsTranslationVisible and Translation keep their earlier
                    // values.
                    IsTranslationVisible.Value = true;
                    Translation.Value = TranslateExtension.DeserializeObject(packageWord.Title, "zh-hant");
                }
                else if (ApplicationCulture == "pt" && package.LanguageId == 3)
                {
                    IsTranslationVisible.Value = true;
                    Translation.Value = TranslateExtension.DeserializeObject(packageWord.Title, "pt");
                }
            }
        }

        /// <summary>
        /// Scores the attempt as the share of visualizer blocks hit, rounded to one decimal place:
        /// 90 or more is three stars, 60 or more two, 30 or more one, otherwise none. Example: 27
        /// of 40 blocks gives 67.5, which is two stars.
        /// </summary>
        /// <summary>
        /// The audio file of the current word.
        /// </summary>
        private string currentAudioPath;
        /// <summary>
        /// Set once an attempt on this page has been scored.
        /// </summary>
        private bool isResultSaved;

        private async Task<StarCount> PlayResultVisualizerBubbleGame()
        {
            // The total is also stored in existedBlocks for use elsewhere in the class.
            double block = Visualizer4.HitBlocks();
            existedBlocks = Visualizer4.TotalBlock();

            double avgReach = 0;
            int reward = 0;
            StarCount stars = StarCount.None;

            // With no hits, avgReach stays 0 and the division is skipped.
            if (block != 0)
            {
                avgReach = Math.Round(block / existedBlocks * 100, 1);
            }

            if (avgReach >= 90)
            {
                stars = StarCount.Star3;
            }
            else if (avgReach >= 60)
            {
                stars = StarCount.Star2;
            }
            else if (avgReach >= 30)
            {
                stars = StarCount.Star1;
            }
            else
            {
                stars = StarCount.None;
            }

            try
            {
                // The flag is set before any saving, so it stays true even if the code below
                // throws.
                isResultSaved = true;

                // A None result writes nothing locally, but it is still sent to the API further
                // down.
                if (stars != StarCount.None)
                {
                    // Check Word Star Count
                    var restoreWordStarCount = packagesData.LoadWordStarCount().Where(x => x.WordsId == CurrentWord.Id).Select(x => x).SingleOrDefault();

                    // Found In Word Star Count
                    if (restoreWordStarCount != null)
                    {
                        // if latest star count is higher update
                        if (stars > restoreWordStarCount.StarCount)
                        {
                            // Only the improvement counts as reward. Raising a word from one star
                            // to three adds GetStarResultNumber(three) minus GetStarResultNumber(one), so
                            // replaying a word never adds its stars twice.
                            var prevWordStarCount = GetStarResultNumber(restoreWordStarCount.StarCount);

                            reward = GetStarResultNumber(stars) - prevWordStarCount;

                            // This runs only on a strictly higher count. An equal or lower result
                            // leaves reward at 0, so the achievement total below is saved
                            // unchanged.
                            restoreWordStarCount.StarCount = stars;
                            packagesData.SaveWordStarCount(restoreWordStarCount);
                        }
                    }
                    else
                    {
                        // The first scored attempt on a word creates its record with the package's
                        // level and id.
                        var wordStarCount = new EvroTro.Services.Data.Models.WordStarCount
                        {
                            WordsId = CurrentWord.Id,
                            StarCount = stars,
                            Level = CurrentPackage.Level,
                            PackageId = CurrentPackage.Id
                        };

                        packagesData.SaveWordStarCount(wordStarCount);
                        // For a new word, the reward is the numeric value of the StarCount enum.
                        reward = (int)stars;
                    }

                    // The achievement blob is stored per learning language. Only English and
                    // Chinese are updated, and any other language is saved back as loaded.
                    var restoreUserAchievementV2 = _userData.LoadUserAchievement(currentSelectedLearningLanguage);

                    // Save In UserAchievement Object
                    if (currentSelectedLearningLanguage == Services.Data.Models.EnumLanguage.english)
                    {
                        // The blob is deserialized, the total is increased by the reward, and it
                        // is reserialized with the Chinese argument left null.
                        var oneValue =
                            _userData.UserAchievementEnglishDeserialize(restoreUserAchievementV2.UserAchievementData);

                        var currentStarCount = oneValue.UserTotalStarCount;
                        oneValue.UserTotalStarCount = currentStarCount + reward;

                        var saveData = _userData.UserAchievementToJson(oneValue, null,
                            Services.Data.Models.EnumLanguage.english);

                        restoreUserAchievementV2.UserAchievementData = saveData;
                    }
                    else if (currentSelectedLearningLanguage == Services.Data.Models.EnumLanguage.chinese)
                    {
                        // This mirrors the English branch, with the English argument passed as
                        // null.
                        var oneValue =
                            _userData.UserAchievementChineseDeserialize(restoreUserAchievementV2.UserAchievementData);

                        var currentStarCount = oneValue.UserTotalStarCount;
                        oneValue.UserTotalStarCount = currentStarCount + reward;

                        var saveData =
                            _userData.UserAchievementToJson(null, oneValue, Services.Data.Models.EnumLanguage.chinese);

                        restoreUserAchievementV2.UserAchievementData = saveData;
                    }

                    _userData.SaveUserAchievement(restoreUserAchievementV2, currentSelectedLearningLanguage);
                }

                // **** SAVE API ************* //
                if (CrossConnectivity.Current.IsConnected)
                {
                    // The stars from this attempt are sent even when they are lower than the
                    // stored best or None, but only while a connection is reported.
                    var userAchievementStarModel =
                        new EvroTro.Services.Network.Models.UserAchievementStarModel();

                    userAchievementStarModel.WordsId = CurrentWord.Id;
                    userAchievementStarModel.WordsStarCount = (int)stars;

                    _evroTroApi.AddAchievementStar(userAchievementStarModel);
                }
            }
            catch (Exception)
            {
            }

            // stars is decided before the try block, so a failure while saving never changes the
            // returned rating.
            return stars;
        }

        /// <summary>
        /// The sound, tutorial and listening steps run with no busy-flag check. The image is faded
        /// to full opacity with FadeTo's default duration, and any exception is swallowed.
        /// </summary>
        public async Task PlayNewBubbleGame(CachedImage image)
        {
            try
            {
                PlayBubbleSoundEffect();

                HideTutorial();
                GuideUserListen();

                await Task.WhenAll(image.FadeTo(1d));
            }
            catch (Exception e)
            {
            }
        }
    }
}
