/*
 * Holds a single package id; it does not derive from RequestModel, so it carries no token or
 * device id.
 */
namespace EvroTro.Services.Network.Models
{
	public class UserPackageInfoModel
	{
		public int PackageId { set; get; }
	}
}
