namespace Sinch.Verification
{
    /// <summary>
    /// Answer to starting a verification: its id and the SMS template, or the reason it failed.
    /// </summary>
    public class VerificationResponse
    {
        public string Id { get; set; }
        public string SmsTemplate { get; set; }
        public string StatusMessage { get; set; }
    }
}
