/*
 * One store package as the server describes it, with each property bound by JsonProperty to its
 * snake_case key.
 */
using System;
using Newtonsoft.Json;
namespace EvroTro.Services.Network.Models
{
	public class StorePackage
	{
		[JsonProperty("packages_id")]
		public int Id { get; set; }
		[JsonProperty("creator_id")]
		public int CreatorId { get; set; }
		[JsonProperty("play_screen_type_id")]
		public int PlayScreenTypeId { get; set; }
		[JsonProperty("packages_title")]
		public string Title { get; set; }
		[JsonProperty("translation_packages_title")]
		public string TanslationTitle { get; set; }
		[JsonProperty("packages_desc")]
		public string Description { get; set; }
		[JsonProperty("packages_level")]
		public int PackageLavel { get; set; }
		/// <summary>
		/// The is_vip, is_active and is_ipa flags expect JSON true or false values.
		/// </summary>
		[JsonProperty("is_vip")]
		public bool IsVip { get; set; }
		[JsonProperty("is_active")]
		public bool IsActive { get; set; }
		[JsonProperty("is_ipa")]
		public bool IsIPA { get; set; }
		[JsonProperty("download_count")]
		public int DownloadsCount { get; set; }
		[JsonProperty("language_id")]
		public int LanguageId { get; set; }
		/// <summary>
		/// Declared as float, so the payload may carry fractional ordering values such as 1.5.
		/// </summary>
		[JsonProperty("package_sequence")]
		public float PackagesSequence { get; set; }
		/// <summary>
		/// Json.NET parses this into a DateTime; a missing key leaves DateTime.MinValue.
		/// </summary>
		[JsonProperty("package_datetime")]
		public DateTime CreatedAt { get; set; }
	}
}
