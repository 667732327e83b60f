/*
 * Verification body assembled through setIdentity and setMethod, since both setters are private;
 * the two calls may come in either order, and each property stays null until its setter runs.
 */
using Newtonsoft.Json;

namespace Sinch.Verification
{
    /// <summary>
    /// Starts a verification: {"identity":{...},"method":"sms"}.
    /// </summary>
    public class VerificationRequest
    {
        [JsonProperty("identity")]
        public VerificationIdentity Identity { get; private set; }

        [JsonProperty("method")]
        public string Method { get; private set; }

        public void setIdentity(VerificationIdentity identity)
        {
            Identity = identity;
        }

        public void setMethod(string method)
        {
            Method = method;
        }
    }
}
