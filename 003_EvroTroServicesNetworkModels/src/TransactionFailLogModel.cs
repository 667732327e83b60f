/*
 * Failed-transaction log request; its snake_case property names serve directly as JSON keys.
 */
using EvroTro.Services;
namespace EvroTro.Services.Network.Models
{
	public class TransactionFailLogModel:RequestModel
	{
		public PaymentGatewayType payment_gateway_type_id{ set; get; }
		public string purchase_state { set; get; }
	}
}
