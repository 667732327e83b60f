/*
 * Profile request: player id, user name and image under the keys player_Id, username and
 * profile_image, plus the inherited token and device id.
 */
using Newtonsoft.Json;
namespace EvroTro.Services.Network.Models
{
	public class UserProfileModel : RequestModel
	{
		[JsonProperty(PropertyName = "player_Id")]
		public int PlayerId { set; get; }
		[JsonProperty(PropertyName = "username")]
		public string UserName { set; get; }
		[JsonProperty(PropertyName = "profile_image")]
		public string ProfileImage { set; get; }
	} 

}
