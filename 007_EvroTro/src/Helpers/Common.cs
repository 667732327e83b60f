/*
 * Static helpers shared across the app: turning an API response into an ApiErrorCode and showing a
 * matching alert, checking connectivity, retrying async work, picking back-off waits, opening the
 * store review page, swapping image names for the Chinese market, and building random strings. The
 * alert helpers all use Application.Current.MainPage, so they need a page to be set.
 * ApiErrorHandler and ConnectivityHandler await an alert before returning, so callers get their
 * result only after the user closes it.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using EvroTro.Core;
using EvroTro.Enums;
using EvroTro.Services.Network.Models;
using Plugin.Connectivity;
using Plugin.StoreReview;
using Xamarin.Forms;

namespace EvroTro.Helpers
{
    public static class Common
    {
        /// <summary>
        /// Back-off waits in whole seconds, indexed by attempt number. They are filled once by the
        /// static constructor and read by GetExponentialBackOffTime.
        /// </summary>
        internal static int[] ExponentialBackOffTimes;

        static Common()
        {
            // The resulting table is 2, 30, 120, 600 and 1800 seconds; TotalSeconds is cast to
            // int, which loses nothing since every entry is a whole number of seconds.
            int[] exponentialBackOff = new int[]
            {
                (int)TimeSpan.FromSeconds(2).TotalSeconds,
                (int)TimeSpan.FromSeconds(30).TotalSeconds,
                (int)TimeSpan.FromMinutes(2).TotalSeconds,
                (int)TimeSpan.FromMinutes(10).TotalSeconds,
                (int)TimeSpan.FromMinutes(30).TotalSeconds
            };

            ExponentialBackOffTimes = exponentialBackOff;
        }

        /// <summary>
        /// Maps a response to a code. A null response, an empty ErrorMessage or an unknown numeric
        /// code each show the server-issue alert and return ApiNull. TokenInvalid and VIPExpired
        /// show their own alerts first, while NoBindAccount returns without any alert.
        /// </summary>
        public static async Task<ApiErrorCode> ApiErrorHandler(EvroTroApiResponse apiResp)
        {
            try
            {
                if (apiResp != null)
                {
                    if (apiResp.Success == true)
                    {
                        return ApiErrorCode.Success;
                    }
                    else if (!String.IsNullOrEmpty(apiResp?.ErrorMessage))
                    {
                        // ErrorMessage is expected to hold the numeric code as text; a non-numeric
                        // message makes Convert.ToInt32 throw FormatException, which the catch
                        // below rethrows instead of mapping to ApiNull.
                        if (Convert.ToInt32(apiResp?.ErrorMessage) == (int)ApiErrorCode.TokenInvalid) //InValidToken or Expired
                        {
                            await DisplayAlertTokenExpiredAsync();
                            return ApiErrorCode.TokenInvalid;
                        }
                        else if (Convert.ToInt32(apiResp?.ErrorMessage) == (int)ApiErrorCode.VIPExpired) //VipExpired
                        {
                            await DisplayAlertApiVIPExipred();
                            return ApiErrorCode.VIPExpired;
                        }
                        else if (Convert.ToInt32(apiResp?.ErrorMessage) == (int)ApiErrorCode.NoBindAccount) //NoBindAccount
                        {
                            return ApiErrorCode.NoBindAccount;
                        }
                        else
                        {
                            await DisplayAlertApiNullAsync();
                            return ApiErrorCode.ApiNull;
                        }
                    }
                    else
                    {
                        await DisplayAlertApiNullAsync();
                        return ApiErrorCode.ApiNull;
                    }
                }
                else
                {
                    await DisplayAlertApiNullAsync();
                    return ApiErrorCode.ApiNull;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public static async Task<bool> ConnectivityHandler()
        {
            try
            {
                // Platforms without connectivity support are treated as online, so callers go
                // ahead with the request.
                if (!CrossConnectivity.IsSupported) return true;

                if (!CrossConnectivity.Current.IsConnected)
                {
                    // The alert is awaited before false is returned, so callers resume only after
                    // the user dismisses it.
                    await Application.Current.MainPage.DisplayAlert(AppResources.Garvovia, AppResources.pleasecheckyourinternetconnection, AppResources.okay);
                    return false;
                }
                else
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public static async Task DisplayAlertTokenExpiredAsync()
        {
            try
            {
                await Application.Current.MainPage.DisplayAlert(AppResources.Garvovia, AppResources.tokenexpiredmessage, AppResources.okay);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public static async Task DisplayAlertApiNullAsync()
        {
            try
            {
                await Application.Current.MainPage.DisplayAlert(AppResources.Garvovia, AppResources.serverissuemessage, AppResources.okay);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public static async Task DisplayAlertApiVIPExipred()
        {
            try
            {
                // The single button uses the subscribeasa resource text; the result of
                // DisplayAlert is not read, so the user's choice is not acted on here.
                await Application.Current.MainPage.DisplayAlert(AppResources.Garvovia, AppResources.vipexpiredmessage, AppResources.subscribeasa);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Retries on any exception type by delegating to the generic overload with Exception.
        /// </summary>
        public static async Task RetryOnExceptionAsync(int times, TimeSpan delay, Func<Task> operation)
        {
            await RetryOnExceptionAsync<Exception>(times, delay, operation);
        }

        /// <summary>
        /// Only exceptions of type TException are retried; any other exception escapes on the first
        /// attempt with no delay.
        /// </summary>
        public static async Task RetryOnExceptionAsync<TException>(int times, TimeSpan delay, Func<Task> operation)
            where TException : Exception
        {
            // The check runs before operation is ever called, so times of zero or less never runs
            // it.
            if (times <= 0) throw new ArgumentOutOfRangeException(nameof(times));

            int attempts = 0;
            do
            {
                try
                {
                    // The counter goes up before the call, so it includes the attempt that may
                    // fail and is compared with times in the catch.
                    attempts++;
                    await operation();
                    break;
                }
                catch (TException)
                {
                    // After the last allowed attempt, the original exception is rethrown with its
                    // stack. For example, times = 3 runs at most three times, waiting the given
                    // delay between them.
                    if (attempts == times)
                        throw;

                    // Each wait lasts the delay passed by the caller.
                    await Task.Delay(delay);
                }
            } while (true);
        }

        /// <summary>
        /// Only attempt picks the wait; retryCount, delay and exception take no part in it. For
        /// example, attempt 2 waits 120 seconds.
        /// </summary>
        static Task GetRetryDelay(int retryCount, int attempt, TimeSpan delay, Exception exception)
        {
            int attemptCount = attempt;
            return Task.Delay(TimeSpan.FromSeconds(GetExponentialBackOffTime(attemptCount)));
        }

        /// <summary>
        /// Attempt numbers start at 1, and zero or below throws. Index 0 of the table is never
        /// reached, so attempt 1 gives 30 seconds, attempt 3 gives 600, and attempt 4 or any higher
        /// attempt gives 1800 through the Last() clamp.
        /// </summary>
        static int GetExponentialBackOffTime(int attempt)
        {
            if (attempt <= 0)
                throw new ArgumentOutOfRangeException();

            if (attempt >= ExponentialBackOffTimes.Length)
                return ExponentialBackOffTimes.Last();

            return ExponentialBackOffTimes[attempt];
        }

        public static void StoreReview()
        {
            try
            {
                // Only Android uses the Android id; every other platform uses the Apple id.
                if (Device.RuntimePlatform == Device.Android)
                    CrossStoreReview.Current.OpenStoreReviewPage(AppConstants.AppIdAndroid);
                else
                    CrossStoreReview.Current.OpenStoreReviewPage(AppConstants.AppIdApple);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public static string ImageSourceForChinaVersion(string imageName)
        {
            try
            {
                string imageSourceName = string.Empty;

                // The swap happens only when the culture is exactly "zh-Hans" and the
                // Chinese-market flag is set. In every other case the name comes back unchanged.
                if (Settings.ApplicationCulture == "zh-Hans" && Settings.IsChineseMarket)
                {
                    // Each known name maps to its CN resource string. For example,
                    // "img_games_chinese_level_2" becomes the value of
                    // img_games_chinese_level_2CN, while an unknown name, or null, falls to
                    // default and is returned as given.
                    switch (imageName)
                    {
                        case "btnChineseLanguage":
                            imageSourceName = AppResources.btnChineseLanguageCN;
                            break;
                        case "img_chinese_package_level_1":
                            imageSourceName = AppResources.img_chinese_package_level_1CN;
                            break;
                        case "img_chinese_package_level_2":
                            imageSourceName = AppResources.img_chinese_package_level_2CN;
                            break;
                        case "img_chinese_package_level_3":
                            imageSourceName = AppResources.img_chinese_package_level_3CN;
                            break;
                        case "img_chinese_pinyin_level":
                            imageSourceName = AppResources.img_chinese_pinyin_levelCN;
                            break;
                        case "img_package_pinyin_level_1":
                            imageSourceName = AppResources.img_package_pinyin_level_1CN;
                            break;
                        case "img_package_pinyin_level_2":
                            imageSourceName = AppResources.img_package_pinyin_level_2CN;
                            break;
                        case "img_games_chinese_level_1":
                            imageSourceName = AppResources.img_games_chinese_level_1CN;
                            break;
                        case "img_games_chinese_level_2":
                            imageSourceName = AppResources.img_games_chinese_level_2CN;
                            break;
                        case "img_games_chinese_level_3":
                            imageSourceName = AppResources.img_games_chinese_level_3CN;
                            break;
                        case "img_games_chinese_pinyin_level":
                            imageSourceName = AppResources.img_games_chinese_pinyin_levelCN;
                            break;
                        default:
                            imageSourceName = imageName;
                            break;
                    }
                }
                else
                    imageSourceName = imageName;

                return imageSourceName;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public static string GenerateRandomString(int length)
        {
            // The pool holds 62 letters and digits, and each position is drawn from it on its own,
            // so characters may repeat.
            const string chars = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";
            // A new Random is created on each call.
            var random = new Random();
            // A length of 0 yields an empty string; a negative length makes the array allocation
            // throw.
            var result = new char[length];
            for (var i = 0; i < result.Length; i++)
            {
                result[i] = chars[random.Next(chars.Length)];

            }

            return new string(result);
        }
    }
}
