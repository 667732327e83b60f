/*
 * Request reporting a star count for one word, sent as words_id and words_star_count with the
 * inherited token and device id.
 */
using Newtonsoft.Json;
namespace EvroTro.Services.Network.Models
{
	public class UserAchievementStarModel : RequestModel
	{
		[JsonProperty(PropertyName = "words_id")]
		public int WordsId { set; get; }
		[JsonProperty(PropertyName = "words_star_count")]
		public int WordsStarCount { set; get; }
	}
}
