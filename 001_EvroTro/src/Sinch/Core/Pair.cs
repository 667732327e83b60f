using System.Collections.Generic;

namespace Sinch.Core
{
    /// <summary>
    /// A verification body naming its method and carrying that method's value:
    /// new Pair("sms", value) is sent as {"method":"sms","sms":value}.
    /// </summary>
    public class Pair<TKey, TValue> : Dictionary<string, object>
    {
        public Pair(TKey key, TValue value)
        {
            this["method"] = key;
            this[key.ToString()] = value;
        }
    }
}
