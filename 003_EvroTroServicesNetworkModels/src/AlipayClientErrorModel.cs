/*
 * Carries two strings, a result status and a result, as freely settable properties on top of
 * RequestModel, with no validation or defaults.
 */
namespace EvroTro.Services.Network.Models
{
    public class AlipayClientErrorModel : RequestModel
    {
        string _resultStatus;
        string _result;

        public string result_status
        {
            get => _resultStatus;
            set => _resultStatus = value;
        }

        public string result
        {
            get => _result;
            set => _result = value;
        }
    }
}
