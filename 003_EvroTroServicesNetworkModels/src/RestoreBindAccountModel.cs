/*
 * Result of a restore or account-bind attempt: two success flags plus optional player data, whose
 * fields map to the server's snake_case keys.
 */
namespace EvroTro.Services.Network.Models
{
	using Newtonsoft.Json;
	public class RestoreBindAccountModel
	{
		public bool IsBindSuccess { set; get; }
		public bool IsRestore { set; get; }

		/// <summary>
		/// Because of DefaultValueHandling.Ignore, a null PlayerInfo is left out of serialized JSON
		/// instead of being written as null.
		/// </summary>
		[JsonProperty(DefaultValueHandling = DefaultValueHandling.Ignore)]
		public RestorePlayerData PlayerInfo { set; get; }

	}

	public class RestorePlayerData
	{
		[JsonProperty("token")]
		public string Token { set; get; }
		[JsonProperty("guest_id")]
		public string GuestId { set; get; }
		[JsonProperty("bind_account_type_id")]
		public int bind_account_type_id { set; get; }
		[JsonProperty("bind_account_user_id")]
		public string bind_account_user_id { set; get; }
		[JsonProperty("bind_account_username")]
		public string bind_account_username { set; get; }
		[JsonProperty("bind_account_access_token")]
		public string bind_account_access_token { set; get; }
		[JsonProperty("product_id")]
		public string[] product_id { set; get; }
	}
}
