using Newtonsoft.Json;

namespace Sinch.Core
{
    /// <summary>
    /// The code the user typed, sent as {"code": value}.
    /// </summary>
    public class PinCodeValue<T>
    {
        [JsonProperty("code")]
        public T Code { get; set; }

        public PinCodeValue(T code)
        {
            Code = code;
        }
    }
}
