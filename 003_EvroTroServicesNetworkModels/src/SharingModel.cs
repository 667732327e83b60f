/*
 * Share request that adds image and audio bytes, a word id, platform and culture to the inherited
 * token and device id.
 */
using Newtonsoft.Json;
namespace EvroTro.Services.Network.Models
{
	public class SharingModel : RequestModel
	{
		public MobilePlatformEnum MobilePlatform
		{
			set; get;
		}

		public byte[] ImageFile
		{
			set; get;
		}
		public byte[] AudioFile
		{
			set; get;
		}
		public int WordId
		{
			set; get;
		}
		public string CurrentCulture
		{
			set; get;
		}
	}
}
