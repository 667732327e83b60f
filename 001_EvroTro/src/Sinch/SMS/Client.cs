/*
 * Sends one SMS through the core signed client. It posts an SmsRequest holding the message to the
 * SMS service URL followed by the number. The outcome is reduced to an int: 2 for a success
 * status, and 0 for any exception, including a non-success status.
 */
using Sinch.Core;
using System;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;

namespace Sinch.SMS
{
    /// <summary>
    /// API - https://developers.sinch.com/reference#client-integration-v1-sinch-api-sms
    /// </summary>
    public class Client{
        private string _applicationKey;
        private string _applicationSecret;
        /// <summary>
        /// Production base URL plus the SMS service path; SendSMS appends the number to it as is.
        /// </summary>
        private string _smsUrl = Constants.DEFAULT_PROD_URL + Constants.SMS_SERVICE_LOCATION;

        public Client(){
            // The parameterless constructor always throws, so an instance can only be created with
            // credentials.
            throw new Exception("Use Constructor with parameters");
        }

        public Client(string applicationKey, string applicationSecret){
            this._applicationKey = applicationKey;
            this._applicationSecret = applicationSecret;
        }
        

        public async Task<int> SendSMS(string number, string message){

            try{
                using(Core.Client smsClient = new Core.Client( _applicationKey, _applicationSecret)){
                    string url = this._smsUrl + number;

                    SmsRequest param = new SmsRequest();
                    param.setMessage(message);

                    HttpResponseMessage response = await smsClient.PostAsJsonAsync(url,"en-US",param);
                    Stream receiveStream = await response.Content.ReadAsStreamAsync();
                    StreamReader readStream = new StreamReader(receiveStream);
                    string responseJSONstring = readStream.ReadToEnd().Trim();
                    // The body is read before this check; for a non-2xx status
                    // EnsureSuccessStatusCode throws HttpRequestException, which the catch below
                    // turns into 0.
                    response.EnsureSuccessStatusCode();
                    return 2;
                }
            }catch(Exception e){
                _ = e.Message;
                // Every failure, whether network, signing or status, returns 0, and the exception
                // message is discarded.
                return 0;
            }
        }
    }
}
