/*
 * Runs SMS phone-number verification in two calls against the production verification URL.
 * StartSMSVerification POSTs a request naming the number as the identity and SMS as the method.
 * VerifySMSCode PUTs the received pin to the same base URL, extended with a number-verification
 * path and the phone number. Each call opens its own Core.Client with the stored key and secret,
 * and no state is kept between calls, so the caller carries the number from start to verify. A
 * non-success status does not throw; it is reported in the returned object.
 */
using Sinch.Core;
using System;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Newtonsoft.Json;

// MobileAuth: https://developers.sinch.com/reference#client-integration-v1-mobile-apis-m2m-detailed
namespace Sinch.Verification
{
    public class MobileAuth
    {
        private readonly string _applicationKey;
        private readonly string _applicationSecret;
        private readonly string _smsUrl = Constants.DEFAULT_PROD_URL + Constants.MOBILE_AUTH_SMS;

        public MobileAuth(){
            // The parameterless constructor always throws, so an instance can only be created with
            // credentials.
            throw new Exception("Use Constructor with parameters");
        }

        public MobileAuth(string applicationKey, string applicationSecret){
            this._applicationKey = applicationKey;
            this._applicationSecret =applicationSecret;
        }

        

        public async Task<VerificationResultResponse> VerifySMSCode(string phoneNumber, string pincode){
            using(Core.Client client = new Core.Client(this._applicationKey, this._applicationSecret)){

                // The body pairs the SMS type constant with the pin wrapped in a PinCodeValue;
                // Core.Client serializes it to JSON and signs it.
                var param = new Pair<string, PinCodeValue<string>>(Constants.PARAM_VERIFICATION_TYPE_SMS, new PinCodeValue<string>(pincode));

                // The phone number is appended to the URL as given, with no encoding.
                var result = await client.PutAsJsonAsync(this._smsUrl + Constants.MOBILE_AUTH_NUMBER_VERIFICATION + phoneNumber, param);

                
                if(result.IsSuccessStatusCode){
                    Stream receiveStream = await result.Content.ReadAsStreamAsync();
                    StreamReader readStream = new StreamReader(receiveStream);
                    string responseJSONstring = readStream.ReadToEnd().Trim();

                    // Malformed JSON throws out of this method, since nothing here catches it.
                    var response = JsonConvert.DeserializeObject<VerificationResultResponse>(responseJSONstring);

                    return response;
                }else{
                    // For a non-success status, a result is built locally: the id is set to a
                    // fixed marker constant, the method is set to SMS, and the status holds the
                    // HTTP reason phrase.
                    var response = new VerificationResultResponse{
                        id = Constants.DOCS_MOBI_AUTH_VERIFY_HTTP_ERROR,
                        method = Constants.PARAM_VERIFICATION_TYPE_SMS,
                        status = result.ReasonPhrase
                        };
                    return response;
                }

            }
        }

        public async Task<VerificationResponse> StartSMSVerification(string phoneNumber){
            using(Sinch.Core.Client client = new Sinch.Core.Client(this._applicationKey, this._applicationSecret)){

                VerificationIdentity identity = new VerificationIdentity();
                identity.setType(Constants.PARAM_VERIFICATION_TYPE_NUMBER);
                identity.setEndpoint(phoneNumber);

                VerificationRequest requestVerification = new VerificationRequest();
                requestVerification.setIdentity(identity);
                requestVerification.setMethod(Constants.PARAM_VERIFICATION_TYPE_SMS);


                
                // The language header is taken from the default content-language constant.
                HttpResponseMessage result = await client.PostAsJsonAsync<VerificationRequest>(this._smsUrl,Constants.DEFAULT_CONTENT_LANGUAGE, requestVerification);
                // An empty response is created up front, so both error paths set only
                // StatusMessage and leave Id and SmsTemplate unset.
                VerificationResponse response = new VerificationResponse();

                if(result.IsSuccessStatusCode){
                    try{
                        string content = await result.Content.ReadAsStringAsync();
                        var responseData = JsonConvert.DeserializeObject<Newtonsoft.Json.Linq.JObject>(content);
                        var verified = new VerificationResponse();
                        // The JObject indexer returns null for a missing key, so a missing field
                        // makes ToString throw NullReferenceException, which the catch below
                        // reports.
                        verified.Id = responseData[Constants.JSON_RESPONSE_VERIFICACTION_ID].ToString();
                        // The template is read one level down: the object under the SMS type key,
                        // then its template field inside it.
                        verified.SmsTemplate = responseData[Constants.PARAM_VERIFICATION_TYPE_SMS][Constants.JSON_RESPONSE_SMS_TEMPLATE].ToString();
                        response = verified;
                        return response;
                    }catch(Exception e){
                        // Any parse or lookup failure comes back as a response whose StatusMessage
                        // is the exception message.
                        response.StatusMessage = e.Message;
                        return response;
                    }
                }else{
                    // A non-success status comes back with the HTTP reason phrase as
                    // StatusMessage.
                    response.StatusMessage = result.ReasonPhrase;
                    return response;
                }
            }
        }
        
    }

}
