/*
 * Holds one creator record read from or written to JSON by Newtonsoft.Json. JsonProperty
 * attributes map snake_case keys such as creators_id onto PascalCase properties. Each property
 * passes straight through to a private backing field with no validation, so whatever the payload
 * holds is stored as is. Keys missing from the payload leave fields at their defaults: null for
 * strings and 0 for ints.
 */
using Newtonsoft.Json;

namespace EvroTro.Services.Network.Models
{
	public class PackagesCreator
	{
		/// <summary>
		/// Only the matching property accessors touch these backing fields; serialization goes
		/// through the public properties, whose JsonProperty names decide the keys.
		/// </summary>
		int _id;
		string _name;
		string _nameTranslation;
		string _bio;
		string _bioTranslation;
		string _imgBackground;
		string _avatarUrl;
		string _avatarHighlight;
		int _followersCount;
		int _creatorSequence;
		string _supportLanguage;
		string _supportLanguageTranslation;


		[JsonProperty("creators_id")]
		public int Id
		{
			set { _id = value; }
			get { return _id; }
		}
		[JsonProperty("creators_name")]
		public string Name
		{
			set { _name = value; }
			get { return _name; }
		}
		[JsonProperty("creators_name_translation")]
		public string NameTranslation
		{
			set { _nameTranslation = value; }
			get { return _nameTranslation; }
		}
		[JsonProperty("creators_bio")]
		public string Bio
		{
			set { _bio = value; }
			get { return _bio; }
		}
		[JsonProperty("creators_bio_translation")]
		public string BioTranslation
		{
			set { _bioTranslation = value; }
			get { return _bioTranslation; }
		}
		[JsonProperty("creators_img_background")]
		public string ImgBackground
		{
			set { _imgBackground = value; }
			get { return _imgBackground; }
		}
		[JsonProperty("creators_img")]
		public string AvatarUrl
		{
			set { _avatarUrl = value; }
			get { return _avatarUrl; }
		}
		[JsonProperty("creators_img_highlight")]
		public string AvatarHighlight
		{
			set { _avatarHighlight = value; }
			get { return _avatarHighlight; }
		}
		/// <summary>
		/// This is a non-nullable int, so a JSON null under followers_count makes deserialization
		/// throw instead of storing 0.
		/// </summary>
		[JsonProperty("followers_count")]
		public int FollowersCount
		{
			set { _followersCount = value; }
			get { return _followersCount; }
		}
		[JsonProperty("creator_sequence")]
		public int CreatorSequence
		{
			set { _creatorSequence = value; }
			get { return _creatorSequence; }
		}
		[JsonProperty("supported_language")]
		public string SupportLanguage
		{
			set { _supportLanguage = value; }
			get { return _supportLanguage; }
		}
		[JsonProperty("supported_language_translation")]
		public string SupportLanguageTranslation
		{
			set { _supportLanguageTranslation = value; }
			get { return _supportLanguageTranslation; }
		}
	}

}
