/*
 * Order request naming one product id, serialized under the key ProductId.
 */
using Newtonsoft.Json;
namespace EvroTro.Services.Network.Models
{
	public class UserOrderModel : RequestModel
{
		[JsonProperty(PropertyName = "ProductId")]
		public string ProductId { set; get; }
	}
}
