// The replacement of the EvroTro REST server (a stand-in): the seed catalogue (Seed/catalogue.json) and its wire shapes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace EvroTroServer
{
    public sealed class Catalogue
    {
        [JsonPropertyName("content_version")]
        public int ContentVersion { get; set; }

        [JsonPropertyName("creators")]
        public List<SeedCreator> Creators { get; set; } = new List<SeedCreator>();

        [JsonPropertyName("packages")]
        public List<SeedPackage> Packages { get; set; } = new List<SeedPackage>();

        [JsonPropertyName("words")]
        public List<SeedWord> Words { get; set; } = new List<SeedWord>();

        public static string SeedFolder => Path.Combine(AppContext.BaseDirectory, "Seed");

        public static Catalogue Load()
        {
            var json = File.ReadAllText(Path.Combine(SeedFolder, "catalogue.json"));
            return JsonSerializer.Deserialize<Catalogue>(json, new JsonSerializerOptions { ReadCommentHandling = JsonCommentHandling.Skip });
        }

        // StorePackage (packages_* keys) as the client model reads it.
        public static object StorePackage(SeedPackage p, int downloads) => new
        {
            packages_id = p.Id,
            creator_id = p.CreatorId,
            play_screen_type_id = p.PlayScreenTypeId,
            packages_title = p.Title,
            translation_packages_title = p.TranslationTitle,
            packages_desc = p.Description,
            packages_level = p.Level,
            is_vip = p.IsVip,
            is_active = p.IsActive,
            is_ipa = p.IsIpa,
            download_count = p.DownloadCount + downloads,
            language_id = p.LanguageId,
            package_sequence = p.Sequence,
            package_datetime = p.DateTime,
        };

        public static object PackageWord(SeedWord w) => new
        {
            words_id = w.Id,
            packages_id = w.PackageId,
            words_title = w.Title,
            phonetic = w.Phonetic,
            dialog_sequence = w.DialogSequence,
        };

        public static object Creator(SeedCreator c, string imageBase) => new
        {
            creators_id = c.Id,
            creators_name = c.Name,
            creators_name_translation = c.NameTranslation,
            creators_bio = c.Bio,
            creators_bio_translation = c.BioTranslation,
            creators_img_background = imageBase + c.ImgBackground,
            creators_img = imageBase + c.Img,
            creators_img_highlight = imageBase + c.ImgHighlight,
            followers_count = c.FollowersCount,
            creator_sequence = c.Sequence,
            supported_language = c.SupportedLanguage,
            supported_language_translation = c.SupportedLanguageTranslation,
        };

        // WordsDetails: the audio id is the word id; pattern ids are word id * 100 + block index.
        public static object WordDetails(SeedWord w, string audioBase, string imageBase) => new
        {
            words_id = w.Id,
            words_audio = new { words_audio_id = w.Id, words_id = w.Id, audio_file = audioBase + w.Audio },
            words_pattern = w.Pattern.Select((b, i) => new
            {
                words_pattern_id = w.Id * 100 + i,
                words_audio_id = w.Id,
                words_block_timing = b[0],
                words_block_amplitude = b[1],
            }),
            words_subtitle = w.Subtitle.Select((s, i) => new
            {
                words_subtitle_sequence = i,
                words_subtitle_timing_start = s[0],
                words_subtitle_timing_end = s[1],
            }),
            words_image = imageBase + w.Image,
        };
    }

    public sealed class SeedCreator
    {
        [JsonPropertyName("creators_id")] public int Id { get; set; }
        [JsonPropertyName("creators_name")] public string Name { get; set; }
        [JsonPropertyName("creators_name_translation")] public string NameTranslation { get; set; }
        [JsonPropertyName("creators_bio")] public string Bio { get; set; }
        [JsonPropertyName("creators_bio_translation")] public string BioTranslation { get; set; }
        [JsonPropertyName("creators_img_background")] public string ImgBackground { get; set; }
        [JsonPropertyName("creators_img")] public string Img { get; set; }
        [JsonPropertyName("creators_img_highlight")] public string ImgHighlight { get; set; }
        [JsonPropertyName("followers_count")] public int FollowersCount { get; set; }
        [JsonPropertyName("creator_sequence")] public int Sequence { get; set; }
        [JsonPropertyName("supported_language")] public string SupportedLanguage { get; set; }
        [JsonPropertyName("supported_language_translation")] public string SupportedLanguageTranslation { get; set; }
    }

    public sealed class SeedPackage
    {
        [JsonPropertyName("packages_id")] public int Id { get; set; }
        [JsonPropertyName("creator_id")] public int CreatorId { get; set; }
        [JsonPropertyName("play_screen_type_id")] public int PlayScreenTypeId { get; set; }
        [JsonPropertyName("packages_title")] public string Title { get; set; }
        [JsonPropertyName("translation_packages_title")] public string TranslationTitle { get; set; }
        [JsonPropertyName("packages_desc")] public string Description { get; set; }
        [JsonPropertyName("packages_level")] public int Level { get; set; }
        [JsonPropertyName("is_vip")] public bool IsVip { get; set; }
        [JsonPropertyName("is_active")] public bool IsActive { get; set; }
        [JsonPropertyName("is_ipa")] public bool IsIpa { get; set; }
        [JsonPropertyName("download_count")] public int DownloadCount { get; set; }
        [JsonPropertyName("language_id")] public int LanguageId { get; set; }
        [JsonPropertyName("package_sequence")] public float Sequence { get; set; }
        [JsonPropertyName("package_datetime")] public DateTime DateTime { get; set; }

        // Catalogue content version in which this package last changed (server-side only).
        [JsonPropertyName("content_version")] public int ContentVersion { get; set; }
    }

    public sealed class SeedWord
    {
        [JsonPropertyName("words_id")] public int Id { get; set; }
        [JsonPropertyName("packages_id")] public int PackageId { get; set; }
        [JsonPropertyName("words_title")] public string Title { get; set; }
        [JsonPropertyName("phonetic")] public string Phonetic { get; set; }
        [JsonPropertyName("dialog_sequence")] public int DialogSequence { get; set; }
        [JsonPropertyName("audio")] public string Audio { get; set; }
        [JsonPropertyName("image")] public string Image { get; set; }
        [JsonPropertyName("duration")] public float Duration { get; set; }

        // [block start in seconds, RMS amplitude relative to the word's loudest block], 100 ms blocks of the WAV.
        [JsonPropertyName("pattern")] public List<float[]> Pattern { get; set; } = new List<float[]>();

        // [start, end] in seconds of the voiced part.
        [JsonPropertyName("subtitle")] public List<float[]> Subtitle { get; set; } = new List<float[]>();
    }
}
