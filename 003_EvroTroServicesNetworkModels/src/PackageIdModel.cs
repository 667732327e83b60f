/*
 * Request extending RequestModel that carries a single integer Id.
 */
namespace EvroTro.Services.Network.Models
{
    public class PackageIdModel: RequestModel
    {
        public int Id { get; set; }
    }
}
