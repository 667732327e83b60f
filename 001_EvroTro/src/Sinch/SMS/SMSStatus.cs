namespace Sinch.SMS
{
    /// <summary>
    /// Delivery state of a sent SMS.
    /// </summary>
    public enum SMSStatus
    {
        Unknown,
        Pending,
        Successful,
        Faulted
    }
}
