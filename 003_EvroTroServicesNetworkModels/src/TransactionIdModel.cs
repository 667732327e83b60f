/*
 * Request carrying one transaction id alongside the inherited token and device id.
 */
namespace EvroTro.Services.Network.Models
{
	public class TransactionIdModel:RequestModel
	{
		public string TransactionId { set; get; }
	}
}
