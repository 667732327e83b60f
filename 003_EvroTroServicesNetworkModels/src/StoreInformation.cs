/*
 * Store metadata; the JSON key LastGetDateTime fills LastModified as a DateTime.
 */
using System;

using Newtonsoft.Json;

namespace EvroTro.Services.Network.Models
{
	public class StoreInformation
	{
		[JsonProperty("LastGetDateTime")]
		public DateTime LastModified { get; set; }
	}
}
