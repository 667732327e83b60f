using Newtonsoft.Json;

namespace Sinch.SMS
{
    /// <summary>
    /// Body of an SMS: {"message":"..."}.
    /// </summary>
    public class SmsRequest
    {
        [JsonProperty("message")]
        public string Message { get; private set; }

        public void setMessage(string message)
        {
            Message = message;
        }
    }
}
