/*
 * Registers a user with the backend at AppConstants.EvroTroBaseUrl and returns the resulting
 * profile. The public method only hands off to a private helper, which serializes the registration
 * model to JSON and posts it to the register endpoint. The helper then unwraps the Data field of
 * the response envelope into a UserProfile. Any exception on that path yields null instead of
 * propagating.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using EvroTro.Core;
using EvroTro.Services.Auth.Models;

namespace EvroTro.Services.Auth
{
    public class EvroTroAuth : IEvroTroAuth
    {
        public async Task<UserProfile> GetEvroTroProfile(RegistrationUserModel user)
        {
            return await this.GetEvroTroUser(user) ?? null;
        }

        private async Task<UserProfile> GetEvroTroUser(RegistrationUserModel user)
        {
            var url = (AppConstants.EvroTroBaseUrl + "/register");
            try
            {
                // A fresh client is created and disposed for each registration call.
                using (var httpClient = new HttpClient())
                {
                    httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                    var httpContent = new StringContent(JsonConvert.SerializeObject(user), Encoding.UTF8, "application/json");
                    HttpResponseMessage response = await httpClient.PostAsync(url, httpContent);
                    var content = await response.Content.ReadAsStringAsync();
                    var responseModel = JsonConvert.DeserializeObject<ResponseModel>(content);
                    // Data is turned back into a JSON string and parsed a second time, so the
                    // envelope and the profile are read in two passes.
                    var userProfileResponse = JsonConvert.DeserializeObject<UserProfile>(responseModel.Data.ToString());
                    return userProfileResponse;
                }
            }
            catch (Exception)
            {
                // A missing Data field, a non-JSON body or a network failure all reach this point
                // and come back as null.
                return null;
            }
        }
    }
}
