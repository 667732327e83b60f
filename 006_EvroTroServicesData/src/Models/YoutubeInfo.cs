
/*
 * Holds metadata for one YouTube video as plain get/set properties with no logic or validation:
 * provider and author names and URLs, title, embed html, type, version, and pixel sizes for the
 * player and thumbnail. Most public names keep lowercase snake_case so they line up with
 * identically named keys in a payload, while Category alone uses Pascal case.
 */
namespace EvroTro.Services.Data.Models
{
	public class YoutubeInfo
	{
        private int _category;
        private string _provider_url;
        private string _author_name;
        private string _provider_name;
        private int _height;
        private int _thumbnail_height;
        private string _thumbnail_url;
        private string _type;
        private string _version;
        private string _title;
        private int _thumbnail_width;
        private string _html;
        private string _author_url;
        /// <summary>
        /// Unlike height, width is a string, so it holds whatever text is assigned and is not
        /// treated as a number here.
        /// </summary>
        private string _width;

        public int Category { get => _category; set => _category = value; }
        public string provider_url { get => _provider_url; set => _provider_url = value; }
        public string author_name { get => _author_name; set => _author_name = value; }
        public string provider_name { get => _provider_name; set => _provider_name = value; }
        public int height { get => _height; set => _height = value; }
        public int thumbnail_height { get => _thumbnail_height; set => _thumbnail_height = value; }
        public string thumbnail_url { get => _thumbnail_url; set => _thumbnail_url = value; }
        public string type { get => _type; set => _type = value; }
        public string version { get => _version; set => _version = value; }
        public string title { get => _title; set => _title = value; }
        public int thumbnail_width { get => _thumbnail_width; set => _thumbnail_width = value; }
        public string html { get => _html; set => _html = value; }
        public string author_url { get => _author_url; set => _author_url = value; }
        public string width { get => _width; set => _width = value; }
    }
}
