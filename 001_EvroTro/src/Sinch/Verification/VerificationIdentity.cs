/*
 * Identity half of a verification body, filled through setType and setEndpoint because the setters
 * are private; Json.NET writes the two values under their attribute names.
 */
using Newtonsoft.Json;

namespace Sinch.Verification
{
    /// <summary>
    /// Who is verified: {"type":"number","endpoint":"+15551234567"}.
    /// </summary>
    public class VerificationIdentity
    {
        [JsonProperty("type")]
        public string Type { get; private set; }

        [JsonProperty("endpoint")]
        public string Endpoint { get; private set; }

        public void setType(string type)
        {
            Type = type;
        }

        public void setEndpoint(string endpoint)
        {
            Endpoint = endpoint;
        }
    }
}
