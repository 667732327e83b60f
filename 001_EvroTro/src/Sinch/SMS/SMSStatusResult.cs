/*
 * Wraps a single SMSStatus value behind a read-write Status property.
 */
using Newtonsoft.Json;

namespace Sinch.SMS
{
    public class SMSStatusResult{
        private Sinch.SMS.SMSStatus status;
        public SMSStatus Status { get => status; set => status = value; }
    }
}
