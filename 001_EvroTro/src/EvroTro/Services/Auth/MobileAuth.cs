/*
 * Verifies a phone number by SMS through the Sinch REST client. RequestVerificationCode starts a
 * verification for the number. VerifyCode sends the user's pin for that same number. Each call
 * creates and disposes its own Client, built from the app key and secret. HTTP failures are not
 * thrown; they come back in the response's Message field.
 */
using System;
using System.Threading.Tasks;
using EvroTro.Core;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using EvroTro.Services.Auth.Models;
using Sinch.Core;

namespace EvroTro.Services.Auth
{
    public class MobileAuth : IMobileAuth
    {
        private readonly string BaseUrl = AuthConstants.MobileBaseUrl;

        public MobileAuth()
        {
        }

        public async Task<VerificationCodeResponse> RequestVerificationCode(string phoneNumber, string applicationCulture)
        {
            VerificationCodeResponse verificationCodeResponse = new VerificationCodeResponse();
            using (Client client = new Client(AppConstants.SinchAppKey, AppConstants.SinchAppSecret))
            {
                var payload = new
                {
                    identity = new
                    {
                        type = "number",
                        endpoint = phoneNumber
                    },
                    custom = "sms"
                };

                // Only an exact match with the China culture identifier picks the China method;
                // any other culture, null included, uses the English one.
                string method = applicationCulture == AuthConstants.VerificationNumberIdentifier_ChinaCN ? AuthConstants.MobileVerificationChinaMethod : AuthConstants.MobileVerificationEnglishMethod;

                var response = await client.PostAsJsonAsync(this.BaseUrl, method, payload);

                // On a non-success status, Id stays unset and Message carries the HTTP reason
                // phrase.
                if (response.IsSuccessStatusCode)
                {
                    try
                    {
                        // A missing ID key makes ToString throw, which the catch turns into a
                        // Message with Id unset.
                        JObject jobj = JsonConvert.DeserializeObject<JObject>(await response.Content.ReadAsStringAsync());
                        verificationCodeResponse = new VerificationCodeResponse()
                        {
                            Id = jobj[AuthConstants.ParameterSINCHNumberID].ToString()
                        };
                        return verificationCodeResponse;
                    }
                    catch (Exception ex)
                    {
                        verificationCodeResponse.Message = ex.Message;
                        return verificationCodeResponse;
                    }
                }
                else
                {
                    verificationCodeResponse.Message = response.ReasonPhrase;
                    return verificationCodeResponse;
                }
            }
        }

        public async Task<VerifyCodeResponse> VerifyCode(string phoneNumber, string code)
        {
            using (Client client = new Client(AppConstants.SinchAppKey, AppConstants.SinchAppSecret))
            {
                var payload = new Pair<string, PinCodeValue<string>>(AuthConstants.ParameterSINCHMethodSMS, new PinCodeValue<string>(code));

                // The verify URL is the base URL, then the verify segment, then the raw phone
                // number, joined with no separators.
                var response = await client.PutAsJsonAsync(this.BaseUrl + AuthConstants.ParameterSINCHVerify + phoneNumber, payload);

                if (response.IsSuccessStatusCode)
                {
                    // This parse is outside any try, so a malformed success body throws to the
                    // caller.
                    var success = Newtonsoft.Json.JsonConvert.DeserializeObject<Sinch.Verification.VerificationResultResponse>(await response.Content.ReadAsStringAsync());

                    return new VerifyCodeResponse()
                    {
                        Id = success.id,
                        Message = success.status
                    };
                }

                // On failure, Id is set to the MobileUnAuthorized constant, so callers can tell
                // this case apart from a success id.
                return new VerifyCodeResponse() { Id = AuthConstants.MobileUnAuthorized, Message = response.ReasonPhrase };
            }
        }
    }
}
