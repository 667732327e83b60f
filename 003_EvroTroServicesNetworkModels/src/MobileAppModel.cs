/*
 * Request extending RequestModel with one lowercase version string.
 */
namespace EvroTro.Services.Network.Models
{
    public class MobileAppModel: RequestModel
    {
        public string version { get; set; }
    }
}
