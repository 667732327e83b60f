/*
 * Holds one integer message id behind a read-write property.
 */
using Newtonsoft.Json;

namespace Sinch.SMS
{
    public class SMSResult{
        int messageId;
        public int MessageId {
            get { return messageId; }
            set { messageId = value; }
        }
    }
}
