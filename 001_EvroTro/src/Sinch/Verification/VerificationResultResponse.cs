namespace Sinch.Verification
{
    /// <summary>
    /// Result of verifying a code: the verification id, its method and its status ("SUCCESSFUL" when
    /// the code was right).
    /// </summary>
    public class VerificationResultResponse
    {
        public string id { get; set; }
        public string method { get; set; }
        public string status { get; set; }
    }
}
